using System.Collections;
using UnityEngine;

public static class TimerSchedule
{
    /// <summary>
    /// Calls callback after delay seconds of game time, in a coroutine on owner.
    /// </summary>
    public static void Schedule(MonoBehaviour owner, float delay, System.Action callback)
    {
        owner.StartCoroutine(Wait(delay, callback));
    }

    static IEnumerator Wait(float delay, System.Action callback)
    {
        yield return new WaitForSeconds(delay);
        callback();
    }
}
