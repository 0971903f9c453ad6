/*
 * Caches Unity's current Android Activity in a static field and hands it, or its application
 * context, to callers such as AdsManager.LoadSplash.
 */
using UnityEngine;

namespace PELRINO
{
    public class  AndroidManager
    {
        static AndroidJavaObject currentlyActivity = (new AndroidJavaClass("com.unity3d.player.UnityPlayer")).GetStatic<AndroidJavaObject>("currentActivity");

        public static AndroidJavaObject GetCurrentlyActivity()
        {
            return currentlyActivity;

        }
        public static AndroidJavaObject GetContext()
        {
           return  currentlyActivity.Call<AndroidJavaObject>("getApplicationContext");
        }

    }

}
