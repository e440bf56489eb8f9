/*
 * Hands a payment request to the current Android activity's ZRPay method through Unity's Java
 * bridge, then logs the name and fee.
 */
using UnityEngine;

public class PancouSdk
{
    public PancouSdk()
    {
    }

    public static void Pay(int fee, string name, string des)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        jo.Call("ZRPay", fee, name, des);

        Debug.Log("PayZR_" + name + "_" + fee);
    }
}
