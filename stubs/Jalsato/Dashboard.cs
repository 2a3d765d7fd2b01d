// Stands in for the Jalsato SDK's dashboard (the platform's own screens over the game): the Android plug-in
// answers through JalsatoReceiver when it opens and closes.
using System;
using UnityEngine;

namespace Jalsato
{
	public class Dashboard
	{
		public static void Launch(Action onClosed)
		{
			GLog.d("Jalsato.Dashboard#Launch");
			JalsatoReceiver receiver = JalsatoReceiver.Receiver;
			string id = receiver.AddDialogCallback(null, json => { if (onClosed != null) onClosed(); });
			using (AndroidJavaClass cls = new AndroidJavaClass("net.jalsato.asdk.unity.DashboardPlugin"))
			using (AndroidJavaObject plugin = cls.CallStatic<AndroidJavaObject>("getInstance"))
				plugin.Call("launch", receiver.name, id);
		}
	}
}
