using System.Collections.Generic;
using UnityEngine;

public class UmengSdk
{
    public static readonly string[] UM_Challenge_Type = { "ENDLESS_", "SURV_", "TIMING_", "DESIGN_" };

    public static void Init()
    {
		#if (UNITY_IPHONE || UNITY_WINPHONE) || UNITY_WP8
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_IOS_UMENG_APP_KEY", "AppStore");
		#endif		
		#if (UNITY_ANDROID && !UNITY_WINPHONE)
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_ANDROID_UMENG_APP_KEY", string.Empty);
		#endif

		Umeng.Analytics.SetLogEnabled(true);
    }

    public static void GetEvent(string eventId)
    {
        Umeng.Analytics.Event(eventId);
    }
    public static void GetEvent(string eventId,string label)
    {
        Umeng.Analytics.Event(eventId,label);
    }
    public static void GetEvent(string eventId, Dictionary<string, string> attributes)
    {
        Umeng.Analytics.Event(eventId, attributes);
    }
}
