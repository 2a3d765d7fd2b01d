// Stands in for the Jalsato SDK's Android side shared by its Unity plug-ins: the local user (from the settings
// JALSATO_USER_ID and JALSATO_USER_NAME) and the answers sent to the game's receiver object.
using System;
using System.Collections;
using com.unity3d.player;

namespace net.jalsato.asdk.unity
{
	static class Sdk
	{
		public const string Version = "1.0.0", Build = "1";

		public static string UserJson()
		{
			return MiniJSON.jsonEncode(new Hashtable {
				{ "id", Environment.GetEnvironmentVariable("JALSATO_USER_ID") ?? "100001" },
				{ "userName", Environment.GetEnvironmentVariable("JALSATO_USER_NAME") ?? "Player" } });
		}

		/// <summary>Sends an answer for a callback id to the receiver (its method OnSuccess, OnFailure, OnDialogOpened ...).</summary>
		public static void Answer(string receiver, string method, string callbackId, string json)
		{
			UnityPlayer.UnitySendMessage(receiver, method, MiniJSON.jsonEncode(new Hashtable { { "id", callbackId }, { "data", json } }));
		}
	}
}
