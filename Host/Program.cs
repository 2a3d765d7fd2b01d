// The start: sets up the engine stand-in, loads the first scene (Level0 unless another is named) and runs the
// frame loop, taking typed commands for touches from standard input:
//   tap PATH[#n]      sends OnClick to that object (the n-th of that path), as NGUI's UICamera does
//   type PATH TEXT    selects that input, types TEXT and submits it
//   show [PATH]       prints the labels and sprites under it (every root when no PATH)
//   key KEY [N]       presses a key (a KeyCode name; Mouse0 the mouse button) for N frames (1), as the editor's keyboard
//   touch X Y [N]     a finger on the screen at X Y (pixels from the bottom left) for N frames (1); another touch
//                     while it is held moves it (a drag)
//   load SCENE        loads a scene, as the editor opens a test scene
//   frames N          runs N frames before the next command
//   quit
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Scenes.Install();
			Application.LoadLevel(args.Length > 0 ? args[0] : "Level0");
			BlockingCollection<string> input = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null) input.Add(line);
				input.Add("quit");
			}) { IsBackground = true };
			reader.Start();

			int waitFrames = 0;
			while (true)
			{
				Player.Frame();
				Thread.Sleep(16);
				if (waitFrames > 0) { waitFrames--; continue; }
				string command;
				while (waitFrames == 0 && input.TryTake(out command))
				{
					Console.Out.WriteLine("> " + command);
					if (command.Trim() == "quit") return 0;
					try { waitFrames = Commands.Run(command, Console.Out); }
					catch (Exception e) { Console.Out.WriteLine("! " + e.Message); }
				}
			}
		}
	}
}
