using UnityEngine;

namespace Jalsato
{
    public class NotificationBoard
    {
        public static void LaunchGame() {
            GLog.d("Jalsato.NotificationBoard#LaunchGame");
            
            #if !UNITY_EDITOR && UNITY_ANDROID
            if(Application.platform == RuntimePlatform.Android)
            {
                using(AndroidJavaClass cls = new AndroidJavaClass("net.jalsato.asdk.unity.NotificationBoardPlugin"))
                {
                    using(AndroidJavaObject pluginInstance = cls.CallStatic<AndroidJavaObject>("getInstance"))
                    {
                        pluginInstance.Call("launch");
                    }
                }    
            }
            #endif
        }
    }
}
