// Stands in for the Jalsato SDK's log class: its lines go to the Unity log.
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Jalsato
{
	public class GLog
	{
		public static void d(string message) { Debug.Log(message); }
		public static void w(string message) { Debug.LogWarning(message); }
		public static void e(string message) { Debug.LogError(message); }
		public static void PrintOnlyIOS([CallerMemberName] string method = "") { Debug.Log(method + " is for iOS only"); }
	}
}
