using UnityEngine;

/// <summary>
/// Reports the game's gain, cost, buy and trigger events to Umeng analytics.
/// </summary>
public class AnalyseScript : MonoBehaviour
{
	public static AnalyseScript Instance;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Diamonds gained; the source is 1 (play) unless given.
	/// </summary>
	public void Gain(int num)
	{
		Gain(num, 1);
	}

	public void Gain(int num, int source)
	{
		Umeng.GA.Bonus(num, source);
	}

	public void Cost(string item, int price)
	{
		Umeng.GA.Use(item, 1, price);
	}

	public void Buy(int propsId, int num, int price)
	{
		Umeng.GA.Buy(propsId.ToString(), num, price);
	}

	public void AnalyseTrigger(string eventId)
	{
		Umeng.GA.Event(eventId);
	}
}
