/// <summary>
/// Plain value type holding a level, float top speed and acceleration, and an upgrade type and
/// cost.
/// </summary>
public struct FlyUpgrade {
	public int Lv;
	public float TopSpeed;
	public float Acceleration;
	public int UpgradeType;
	public int UpgradeCost;
}
