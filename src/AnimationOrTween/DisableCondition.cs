namespace AnimationOrTween
{
	/// <summary>
	/// Values share signs with Direction, so -1 and 1 match the reverse and forward directions.
	/// </summary>
	public enum DisableCondition
	{
		DisableAfterReverse = -1, // Disable only after the animation finishes playing backwards
		DoNotDisable = 0, // Don't auto-disable the game object after the animation is done
		DisableAfterForward = 1, // Disable only after the animation finishes playing forward
	}
}
