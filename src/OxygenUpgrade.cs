/// <summary>
/// Plain value type holding a level, MaxO2, CostM, CostSecond, and an upgrade type and cost.
/// </summary>
public struct OxygenUpgrade {
	public int Lv;
	public int MaxO2;
	public int CostM;
	public int CostSecond;
	public int UpgradeType;
	public int UpgradeCost;
}
