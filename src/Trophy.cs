/// <summary>
/// Plain value type holding an ID, a name, a description, five rank integers, five num integers
/// with matching suffixes, and Enable.
/// </summary>
public struct Trophy
{
	public int ID;
	public string Name;
	public string Description;
	public int rank1;
	public int rank2;
	public int rank3;
	public int rank4;
	public int rank5;
	public int num1;
	public int num2;
	public int num3;
	public int num4;
	public int num5;
	public int Enable;
}
