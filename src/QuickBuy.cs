/// <summary>
/// Plain value type holding an ID, a float Para, a weight and four item integers.
/// </summary>
public struct QuickBuy
{
	public int ID;
	public float Para;
	public int Weight;
	public int Item1;
	public int Item2;
	public int Item3;
	public int Item4;
}
