/*
 * Wraps Debug.Log and Debug.LogError behind one static switch, IsShowLog, which silences both when
 * false.
 */
using UnityEngine;

public class LogCat
{
    // Switch off for release builds.
    public static bool IsShowLog = true;

    public static void Log(string msg)
    {
        if (IsShowLog)
            Debug.Log(msg);
    }

    public static void LogError(string msg)
    {
        if (IsShowLog)
            Debug.LogError(msg);
    }
}
