/// <summary>
/// Plain value type holding an ID, a name, a rank, a reward, Num and WorldRank.
/// </summary>
public struct EndLessRank
{
	public int ID;
	public string Name;
	public int Rank;
	public int Reward;
	public int Num;
	public int WorldRank;
}
