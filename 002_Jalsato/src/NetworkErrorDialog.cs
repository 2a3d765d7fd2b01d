using UnityEngine;

namespace Jalsato
{
    public class NetworkErrorDialog
    {
        public static bool IsConnectedToInternet ()
        {
            GLog.d ("Jalsato.NetworkErrorDialog#IsConnectedToInternet");

#if !UNITY_EDITOR && UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android) {
                using (AndroidJavaClass cls = new AndroidJavaClass ("net.jalsato.asdk.unity.AsyncErrorDialogPlugin")) {
                    using (AndroidJavaObject pluginInstance = cls.CallStatic<AndroidJavaObject>("getInstance")) {
                        return !pluginInstance.CallStatic<bool>("shouldShowErrorDialog");
                    }
                }
            }
#endif 
            return false;
        }

        /// <summary>
        /// Shows the no connection error dialog.
        /// </summary>
        public static void Show ()
        {
            GLog.d ("Jalsato.NetworkErrorDialog#ShowNoConnectionModelessAlert");

#if !UNITY_EDITOR && UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android) {
                using (AndroidJavaClass cls = new AndroidJavaClass ("net.jalsato.asdk.unity.AsyncErrorDialogPlugin")) {
                    using (AndroidJavaObject pluginInstance = cls.CallStatic<AndroidJavaObject>("getInstance")) {
                        pluginInstance.Call ("show");
                    }
                }
            }
#endif
        }
    }
}
