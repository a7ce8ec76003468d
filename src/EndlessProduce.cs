/// <summary>
/// Plain value type holding a depth and minimum and maximum gold and diamond amounts.
/// </summary>
public struct EndlessProduce
{
	public int Depth;
	public int GoldMin;
	public int GoldMax;
	public int DiamondsMin;
	public int DiamondsMax;
}
