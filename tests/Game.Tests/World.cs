using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>A fresh world for each test: the engine stand-in set up as the Host sets it up.</summary>
	public abstract class World : IDisposable
	{
		protected World()
		{
			Player.Reset();
			Host.Scenes.Install();
		}

		/// <summary>Loads a scene as the game does and runs the frame that builds it.</summary>
		protected static void Load(string scene)
		{
			Application.LoadLevel(scene);
			Player.Frame();
		}

		protected static void Frames(int n) { for (int i = 0; i < n; i++) Player.Frame(); }

		public void Dispose() { Player.Reset(); }
	}
}
