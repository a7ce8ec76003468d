/// <summary>
/// Plain value type with only two public integer fields, y1 and y2, and no behavior.
/// </summary>
public struct YY
{
	public int y1;
	public int y2;
}
