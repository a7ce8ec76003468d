namespace AnimationOrTween
{
	/// <summary>
	/// Zero is the default, leaving target objects' enabled state untouched.
	/// </summary>
	public enum EnableCondition
	{
		DoNothing = 0, // Don't do anything related to enabling or disabling off the target objects
		EnableThenPlay = 1, // Enable the target objects before playback
		IgnoreDisabledState = 2, // Ignore the disabled state of target objects during playback
	}
}
