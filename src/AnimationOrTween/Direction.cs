namespace AnimationOrTween
{
	/// <summary>
	/// The signed values let a direction be used as a sign or multiplier.
	/// </summary>
	public enum Direction
	{
		Reverse = -1, // Animation will be played backwards
		Toggle = 0, // Animation will reverse its playback direction automatically
		Forward = 1, // Animation will be played forward
	}
}
