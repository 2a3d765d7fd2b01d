namespace AnimationOrTween
{
	/// <summary>
	/// If the tween gets disabled, should the target game object also get disabled?
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The signs match Direction: Forward is positive, Reverse is negative.
		/// </summary>
		DoNotDisable = 0,
		DisableAfterForward = 1,
		DisableAfterReverse = -1,
	}
}
