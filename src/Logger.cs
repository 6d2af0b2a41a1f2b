/*
 * Thin wrappers over Unity's log calls; because of Conditional, the calls and their argument
 * evaluation vanish unless ENABLE_LOGS is defined.
 */
using System.Diagnostics;
using UnityEngine;

public static class Logger 
{
    [Conditional("ENABLE_LOGS")]
    public static void DebugLog(string i_LogMsg)
    {
        UnityEngine.Debug.Log(i_LogMsg);
    }

    [Conditional("ENABLE_LOGS")]
    public static void DebugError(string i_LogMsg)
    {
        UnityEngine.Debug.LogError(i_LogMsg);
    }
}
