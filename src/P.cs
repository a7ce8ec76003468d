/// <summary>
/// Named values that the scripts compare against: item types and challenge kinds.
/// </summary>
public class P
{
	public enum ItemType
	{
		Para = 2,
	}

	public enum ChallControl
	{
		EndlessTime = 7,
	}
}
