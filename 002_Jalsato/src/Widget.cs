/*
 * Sends widget settings to the Java WidgetPlugin singleton on Android. Each method gets the
 * instance, makes one call and releases the Java handles. On other platforms only the log calls
 * run.
 */
using UnityEngine;

namespace Jalsato
{
	public class Widget
	{
		public static void SetCaptureSize(int newSize)
		{
			// Zero or negative sizes fall back to 320; for example, -10 is sent as 320.
			if(newSize <= 0)
			{
				GLog.w("Jalsato.Widget#SetCaptureSize - Wrong size, size must be bigger than 0, the new size is default size (320).");
				newSize = 320;
			}

			GLog.d("Jalsato.ShareDialog#SetCaptureSize");

			if (Application.platform == RuntimePlatform.Android) {
			using(AndroidJavaClass jc = new AndroidJavaClass("net.jalsato.asdk.unity.WidgetPlugin"))
			using(AndroidJavaObject plugin = jc.CallStatic<AndroidJavaObject>("getInstance"))
			{
				plugin.Call("setCaptureSize", newSize);
			}
			}
		}

		public static void Show(WidgetPosition position, bool hasCaptureButton, bool isExpandable)
		{
			GLog.d("Jalsato.Widget#Show");
			if (Application.platform == RuntimePlatform.Android) {
				using(AndroidJavaClass jc = new AndroidJavaClass("net.jalsato.asdk.unity.WidgetPlugin"))
				using(AndroidJavaObject plugin = jc.CallStatic<AndroidJavaObject>("getInstance"))
				{
					// The position is sent as its integer enum value, so the Java side must use
					// the same numbering.
					plugin.Call("show", (int) position, hasCaptureButton, isExpandable);
				}	
			}
		}

		public static void Dismiss()
		{
			GLog.d("Jalsato.Widget#Dismiss");
			if (Application.platform == RuntimePlatform.Android) {
				using(AndroidJavaClass jc = new AndroidJavaClass("net.jalsato.asdk.unity.WidgetPlugin"))
				using(AndroidJavaObject plugin = jc.CallStatic<AndroidJavaObject>("getInstance"))
				{
					plugin.Call("dismiss");
				}
			}
		}
	}
}
