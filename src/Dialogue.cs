/// <summary>
/// Plain value type pairing an ID and a Figure number with a Dialogues string.
/// </summary>
public struct Dialogue
{
	public int ID;
	public int Figure;
	public string Dialogues;
}
