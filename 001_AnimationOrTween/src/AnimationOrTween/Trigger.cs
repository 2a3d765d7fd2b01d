namespace AnimationOrTween
{
	/// <summary>
	/// Triggers cause the UIPlayTween component to, well, play the tween. :)
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// No explicit values, so members number from zero in order and reordering changes them.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
	}
}
