/*
 * Before the first scene loads, sets the main thread's culture to invariant, so number and date
 * formatting there does not follow the system locale.
 */
using System.Threading;
using UnityEngine;

public static class FixCultureRuntime
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void FixCulture()
    {
        Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
    }
}
