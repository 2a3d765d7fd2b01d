namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the tween should play.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are negatives of each other, and Toggle sits at zero.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
