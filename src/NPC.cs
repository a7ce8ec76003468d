/// <summary>
/// Plain value type holding an ID, a name, a DialogueIcon string and OpenTask.
/// </summary>
public struct NPC
{
	public int ID;
	public string Name;
	public string DialogueIcon;
	public int OpenTask;
}
