/// <summary>
/// Plain value type holding a level, a float speed, Hard, an upgrade type and cost, and hurt.
/// </summary>
public struct DugUpgrade
{
	public int Lv;
	public float Speed;
	public int Hard;
	public int UpgradeType;
	public int UpgradeCost;
	public int hurt;
}
