// Stand-in for Unity's Android player class: the current activity, and UnitySendMessage, by which
// the plugins answer; the engine stand-in delivers each message on its next frame.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static Activity currentActivity = new Activity();

        public static void UnitySendMessage(string gameObjectName, string methodName, string message) =>
            PlayerLoop.messages.Enqueue(new[] { gameObjectName, methodName, message });
    }

    // Stand-in for the device's activity.
    public class Activity
    {
        readonly object applicationContext = new object();

        public object getApplicationContext() => applicationContext;
    }
}
