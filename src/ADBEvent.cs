/*
 * Holds static hooks for ads, payment, leaderboard and carrier lookup. The ad, event and exit
 * methods are empty, and the ad queries return false, so only Pay, Board and SetImsi do anything.
 * Pay and Board reach the running Android activity through Unity's Java bridge, and SetImsi sorts
 * an IMSI string into the code kept in mImsi.
 */
using UnityEngine;

public class ADBEvent 
{
	



	

	
	/// <summary>
	/// Starts at 1 and is overwritten by SetImsi: 0 for null or empty input, 1 to 3 for the prefix
	/// groups tested there, and 4 for anything else.
	/// </summary>
	public static int mImsi = 1;
	public static string mImsiNum;
	
	static public void addAdView()
	{
	}

	static public bool getClickAd()
	{	
		return false;
	}
	
	static public void clearClickAd()
	{
	}
	

	static public bool getAdView()
	{	
		return false;
	}
	
	static public void clearAdView()
	{
	}

	static public bool getExitAd()
	{
		return false;
	}
	
	static public void clearExitAd()
	{

	}
	
	static public void exitAdView() {

	}

	
	static public void Pay(int payID)
	{

		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		// Calls a static Java method named "order" on the current activity, with payID as its only
		// argument; AndroidJavaClass exists only on an Android player.
		jo.CallStatic("order", payID);
	}
	
	static public void Board(int store)
	{
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.CallStatic("opeLeaderBoard", store);
	}
	
	static public void SendEvent(string ev,string lb)
	{

	}
	
	static public void GetImsi()
	{
	}
	
	

	static public void DoGameExit()
	{
	}
		

	public static void SetImsi(string imsi)
	{
		mImsiNum = imsi;
		if (string.IsNullOrEmpty(imsi))
		{
			mImsi = 0;
		}
		else
		if(imsi.StartsWith("46000") || imsi.StartsWith("46002"))
		{
			mImsi = 1;
		}
		else
		if(imsi.StartsWith("46001"))
		{
			mImsi = 2;
		}
		else
		if(imsi.StartsWith("46003"))
		{
			mImsi = 3;
		}
		else
		{
			mImsi = 4;
		}
	}
}
