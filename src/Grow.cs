/// <summary>
/// Plain value type holding a position, a name, a description, small and big icon names, and
/// UnlockTask.
/// </summary>
public struct Grow
{
	public int Position;
	public string Name;
	public string Description;
	public string IconSmall;
	public string IconBig;
	public int UnlockTask;
}
