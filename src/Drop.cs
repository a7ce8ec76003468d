/// <summary>
/// Plain value type holding an ID, four item and weight integer pairs, and a total.
/// </summary>
public struct Drop {
	public int ID;
	public int item1;
	public int weight1;
	public int item2;
	public int weight2;
	public int item3;
	public int weight3;
	public int item4;
	public int weight4;
	public int total;
}
