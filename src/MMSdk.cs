/*
 * Starts a payment by calling MMPay with the given id on the current Android activity through
 * Unity's Java bridge.
 */
using BestHTTP;
using LitJson;
using UnityEngine;

public class MMSdk
{
	public static void Pay(int payId)
	{
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("MMPay", payId);
	}
}
