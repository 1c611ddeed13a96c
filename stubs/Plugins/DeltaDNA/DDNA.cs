// Stand-in for the deltaDNA analytics SDK (DeltaDNA.DDNA, its Settings and its Singleton base). There is
// no analytics service here: each call is logged (an event with its parameters as JSON) and an engagement
// request answers at once with an empty response (no parameters), as the SDK does when it gets none.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DeltaDNA
{
    // The SDK's singleton: the one component of T, made on a kept object when first asked for.
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = FindObjectOfType<T>();
                    if (s_instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        s_instance = go.AddComponent<T>();
                    }
                }
                return s_instance;
            }
        }
    }

    public class Settings
    {
        public bool OnInitSendClientDeviceEvent = true;
        public bool OnInitSendGameStartedEvent = true;
        public bool OnFirstRunSendNewPlayerEvent = true;
    }

    public class DDNA : Singleton<DDNA>
    {
        readonly Settings m_settings = new Settings();

        public string ClientVersion { get; set; }
        public Settings Settings { get { return m_settings; } }

        public void StartSDK(string envKey, string collectURL, string engageURL, string userID)
        {
            Debug.Log("DDNA.StartSDK " + envKey + " user " + userID);
        }

        public void RecordEvent(string eventName, EventBuilder eventParams)
        {
            Debug.Log("DDNA.RecordEvent " + eventName + " " + global::MiniJSON.Json.Serialize(eventParams == null ? null : eventParams.ToDictionary()));
        }

        public void RequestEngagement(string decisionPoint, Dictionary<string, object> engageParams, Action<Dictionary<string, object>> callback)
        {
            Debug.Log("DDNA.RequestEngagement " + decisionPoint);
            if (callback != null) callback(new Dictionary<string, object>());
        }
    }
}
