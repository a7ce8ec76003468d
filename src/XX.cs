/// <summary>
/// Plain value type with only two public integer fields, x1 and x2, and no behavior.
/// </summary>
public struct XX
{
	public int x1;
	public int x2;
}
