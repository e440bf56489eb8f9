// Stand-in for the Java class com.unity3d.player.UnityPlayer (Unity's Android player): the static
// currentActivity the game reaches through AndroidJavaClass, and UnitySendMessage, which delivers a message
// to a named GameObject at the start of the next frame, as the player does from the Java side.
using UnityEngine;

namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		// A new activity stands for a fresh start of the app.
		public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			EngineHost.Post(() =>
			{
				GameObject go = GameObject.Find(objectName);
				if (go != null)
				{
					go.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					Debug.Log("UnitySendMessage: object " + objectName + " not found for " + methodName);
				}
			});
		}
	}
}
