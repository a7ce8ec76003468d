/// <summary>
/// Plain value type holding an ID, a name, a brief, integer width and height, and nextlevel.
/// </summary>
public struct Level
{
	public int ID;
	public string name;
	public string brief;
	public int width;
	public int height;
	public int nextlevel;
}
