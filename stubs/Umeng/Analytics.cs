// Stand-in for Umeng.Analytics (the Umeng analytics SDK): the calls are accepted and logged; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
	public class Analytics
	{
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			Debug.Log("Umeng start: app key " + appKey + ", channel " + channelId);
		}

		/// <summary>
		/// The flag is only logged here; the Event calls log whether it is on or off.
		/// </summary>
		public static void SetLogEnabled(bool value)
		{
			Debug.Log("Umeng log enabled: " + value);
		}

		public static void Event(string eventId)
		{
			Debug.Log("Umeng event: " + eventId);
		}

		public static void Event(string eventId, string label)
		{
			Debug.Log("Umeng event: " + eventId + " (" + label + ")");
		}

		public static void Event(string eventId, Dictionary<string, string> attributes)
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> pair in attributes)
			{
				pairs.Add(pair.Key + "=" + pair.Value);
			}
			Debug.Log("Umeng event: " + eventId + " {" + string.Join(", ", pairs) + "}");
		}
	}
}
