using System;
using System.Collections;
using UnityEngine;

public static class WaitTime
{
    // Waits time seconds, or until the controller stops; end runs unless the controller was aborted.
    public static IEnumerator Wait(float time, CoroutineController coroutineController, Action end = null)
    {
        float t = 0;
        while (t < time && coroutineController.Running)
        {
            yield return null;
            t += Time.deltaTime;
        }
        if (!coroutineController.Abort && end != null)
            end();
    }
}
