/// <summary>
/// Plain value type pairing an ID with a description string.
/// </summary>
public struct Tips
{
	public int ID;
	public string Description;
}
