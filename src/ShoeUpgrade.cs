/// <summary>
/// Plain value type holding a level, float move speed and FallHurt, and an upgrade type and cost.
/// </summary>
public struct ShoeUpgrade {
	public int Lv;
	public float MoveSpeed;
	public float FallHurt;
	public int UpgradeType;
	public int UpgradeCost;
}
