/*
 * Small static helpers. One logs a finish message followed by a coroutine's value; any exception
 * raised there is logged with its stack trace instead of propagating, and both paths return an
 * empty string. The other flips an index between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

//-----------------------------------------------------------------------------

public static class CoreUtils {
    public static string CoroutineExceptionHandling<T>(string finishMessage, Coroutine<T> coroutine, Object monoObject) {
        try {
            if (finishMessage != "") Debug.Log(finishMessage + " " + (coroutine.Value != null ?  coroutine.Value.ToString() : ""), monoObject);
        }
        catch (System.Exception _e) {
            Debug.LogException(_e, monoObject);
            Debug.Log(_e.StackTrace);

            return "";
        }

        return "";
    }
    
    public static int SwitchBinaryIndex(int index) {
        // Maps 0 to 1 and 1 to 0; other inputs mirror around 0.5, so 3 gives -2.
        return 1 - index;
    }
}
