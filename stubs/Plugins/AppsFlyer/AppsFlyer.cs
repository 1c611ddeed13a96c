// Stand-in for the AppsFlyer attribution SDK's Unity class: there is no tracking service here, so each call
// is logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { Debug.Log("AppsFlyer.setAppsFlyerKey " + key); }

    public static void setIsDebug(bool shouldEnable) { Debug.Log("AppsFlyer.setIsDebug " + shouldEnable); }

    public static void setAppID(string appleAppId) { Debug.Log("AppsFlyer.setAppID " + appleAppId); }

    public static void trackAppLaunch() { Debug.Log("AppsFlyer.trackAppLaunch"); }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        string values = eventValues == null ? "" : string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value));
        Debug.Log("AppsFlyer.trackRichEvent " + eventName + " {" + values + "}");
    }
}
