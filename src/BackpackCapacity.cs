/// <summary>
/// Plain value type holding a level, prop and ore capacities, and an upgrade type and cost.
/// </summary>
public struct BackpackCapacity {
	public int Lv;
	public int PropCapacity;
	public int OreCapacity;
	public int UpgradeType;
	public int UpgradeCost;
}
