// Stands in for the AppsFlyer attribution SDK: every call and event it receives is printed
// through UnityEngine.Debug.Log, one line each, with its parameters.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class AppsFlyer
{
    private const string k_Prefix = "[AppsFlyer] ";

    public static void setAppsFlyerKey(string i_Key)
    {
        Debug.Log(k_Prefix + "setAppsFlyerKey " + i_Key);
    }

    public static void setAppID(string i_AppId)
    {
        Debug.Log(k_Prefix + "setAppID " + i_AppId);
    }

    public static void init(string i_DevKey, string i_CallbackObjectName)
    {
        Debug.Log(k_Prefix + "init " + i_DevKey + " " + i_CallbackObjectName);
    }

    public static void trackRichEvent(string i_EventName, Dictionary<string, string> i_EventValues)
    {
        StringBuilder line = new StringBuilder(k_Prefix).Append("trackRichEvent ").Append(i_EventName);
        if (i_EventValues != null)
        {
            foreach (KeyValuePair<string, string> pair in i_EventValues)
                line.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
        }
        Debug.Log(line.ToString());
    }
}
