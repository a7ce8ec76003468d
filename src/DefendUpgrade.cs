/// <summary>
/// Plain value type holding a level, a float MaxHp, and an upgrade type and cost.
/// </summary>
public struct DefendUpgrade {
	public int Lv;
	public float MaxHp;
	public int UpgradeType;
	public int UpgradeCost;
}
