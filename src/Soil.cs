/// <summary>
/// Plain value type holding an ID, a description, seven icon integers, a float Slow, a level and
/// Hp.
/// </summary>
public struct Soil {
	public int ID;
	public string Description;
	public int Icon1;
	public int Icon2;
	public int Icon3;
	public int Icon4;
	public int Icon5;
	public int Icon6;
	public int Icon7;
	public float Slow;
	public int Lv;
	public int Hp;
}
