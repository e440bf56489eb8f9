/*
 * Calls SKPay with the product code on the current Android activity through Unity's Java bridge,
 * then logs the code.
 */
using BestHTTP;
using LitJson;
using UnityEngine;

public class SKSdk
{
	public static void Pay (string payInfoNum)
	{
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("SKPay", payInfoNum);
		Debug.Log ("PaySK_" + payInfoNum);
	}
}
