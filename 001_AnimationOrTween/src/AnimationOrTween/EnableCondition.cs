namespace AnimationOrTween
{
	/// <summary>
	/// When the tween gets enabled, should the target game object's active state also be set?
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is zero, so an unassigned field of this type defaults to it.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}

}
