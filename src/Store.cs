/// <summary>
/// Plain value type pairing a position with an ID.
/// </summary>
public struct Store {
	public int Position;
	public int ID;
}
