/*
 * Plain value type holding an item's ID, name, description, icon, currency, value, type and
 * subtype, three float parameters, a Show string and QuickBuyNum.
 */
using System;

public struct Props {
	public int ID;
	public string Name;
	public string Description;
	public int Icon;
	public int Currency;
	public int Value;
	public int Type;
	public int SubType;
	public float Para1;
	public float Para2;
	public float Para3;
	public string Show;
	public int QuickBuyNum;

}
