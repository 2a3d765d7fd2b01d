// Stands in for the Jalsato SDK's local notifications: schedules and cancels through the Android plug-in.
using UnityEngine;

namespace Jalsato
{
	public class LocalNotification
	{
		static AndroidJavaObject Plugin()
		{
			using (AndroidJavaClass cls = new AndroidJavaClass("net.jalsato.asdk.unity.LocalNotificationPlugin"))
				return cls.CallStatic<AndroidJavaObject>("getInstance");
		}

		public static void Schedule(int id, string title, string barTitle, string message, int seconds, string param)
		{
			GLog.d("Jalsato.LocalNotification#Schedule");
			Plugin().Call("schedule", id, title, barTitle, message, seconds, param ?? string.Empty);
		}

		public static void Cancel(int id)
		{
			GLog.d("Jalsato.LocalNotification#Cancel");
			Plugin().Call("cancel", id);
		}
	}
}
