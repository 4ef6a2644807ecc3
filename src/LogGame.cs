/*
 * Wraps Unity's Debug logging so that, unless the LOG_ENABLE symbol is defined at compile time,
 * every call to these methods, argument evaluation included, is removed from the build.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class LogGame
{
    [Conditional("LOG_ENABLE")]
    public static void DebugLog(string message)
    {
        Debug.Log(message);
    }

    [Conditional("LOG_ENABLE")]
    public static void DebugLogWarning(string message)
    {
        Debug.LogWarning(message);
    }

    [Conditional("LOG_ENABLE")]
    public static void DebugLogError(string message)
    {
        Debug.LogError(message);
    }

    [Conditional("LOG_ENABLE")]
    public static void DebugLogError(string message, Object context)
    {
        Debug.LogError(message, context);
    }
}
