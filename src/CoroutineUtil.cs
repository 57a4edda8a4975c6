/*
 * Waits a given number of real seconds, ignoring Time.timeScale, so timing continues while paused.
 */
using UnityEngine;
using System.Collections;


static class CoroutineUtil{
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }

    }


    }
