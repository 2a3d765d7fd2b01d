/*
 * Checks that VisibleControl keeps its target hidden while its parameter transform sits at zero,
 * and shows it once that transform's x moves to -2.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests : World
	{
		[Fact]
		public void VisibleControlShowsItsTargetOnlyWhileItsParameterIsNotZero()
		{
			Load("VisibleControl");
			VisibleControl control = Object.FindObjectOfType<VisibleControl>();
			Frames(1);
			Assert.False(control.targetObj.activeSelf);

			control.paramObj.localPosition = new Vector3(-2f, 0f, 0f);
			Frames(1);
			Assert.True(control.targetObj.activeSelf);
		}
	}
}
