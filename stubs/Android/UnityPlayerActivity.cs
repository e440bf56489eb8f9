// Stand-in for the game's Java activity (com.unity3d.player.UnityPlayerActivity with its Weibo, rank, stamina and
// billing code): answers each method the game calls as the Java side does, through
// UnitySendMessage("SinaSdk", callback, json) on the next frame. The Weibo account is the local user of this
// machine; scores and stamina are kept in memory. Billing answers PayFailed: unpaid; only a test's own call to
// NextPayPaid makes it answer PaySucess.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayerActivity
	{
		// The object that receives the callbacks (SinaSdk's GameObject in each scene).
		public const string Receiver = "SinaSdk";
		public const long LocalUserId = 1;
		public const int MaxPower = 5;
		// One stamina point comes back per this many seconds, up to MaxPower.
		public const int PowerRecoverSeconds = 600;

		// Test hook: true makes the next payment answer PaySucess; cleared once used.
		public static bool NextPayPaid;

		bool mLoggedIn;
		int mPower = MaxPower;
		DateTime mPowerTime = DateTime.UtcNow;
		// rank type (1 design, 2 distance, 3 normal) -> the account's best score
		readonly Dictionary<int, int> mBest = new Dictionary<int, int>();

		public bool CheckLogin()
		{
			if (mLoggedIn)
			{
				UnityPlayer.UnitySendMessage(Receiver, "CheckLoginSucess", LocalUserId.ToString());
			}
			return mLoggedIn;
		}

		public void Login()
		{
			mLoggedIn = true;
			UnityPlayer.UnitySendMessage(Receiver, "LoginSucess", LocalUserId.ToString());
		}

		public void Logout()
		{
			mLoggedIn = false;
		}

		public void GetUser()
		{
			UnityPlayer.UnitySendMessage(Receiver, "GetUserInfo", User().ToJsonString());
		}

		// Keeps the account's best score of the type, as a leaderboard does.
		public void UpdateRank(int type, int score)
		{
			int best;
			if (!mBest.TryGetValue(type, out best) || score > best)
			{
				mBest[type] = score;
			}
			JsonObject result = new JsonObject();
			result["order"] = 1;
			UnityPlayer.UnitySendMessage(Receiver, "UpdateRankResult", result.ToJsonString());
		}

		public void GetMyRank(int type, int scope)
		{
			UnityPlayer.UnitySendMessage(Receiver, "GetMyRank", Ranks(type, scope));
		}

		public void GetMyRankPre(int type, int scope)
		{
			UnityPlayer.UnitySendMessage(Receiver, "GetMyRankPre", Ranks(type, scope));
		}

		public void GetMessage()
		{
			JsonObject result = new JsonObject();
			result["messages"] = new JsonArray();
			UnityPlayer.UnitySendMessage(Receiver, "Message", result.ToJsonString());
		}

		public void GetPower()
		{
			RecoverPower();
			JsonObject result = new JsonObject();
			result["power"] = mPower;
			result["max_power"] = MaxPower;
			UnityPlayer.UnitySendMessage(Receiver, "Power", result.ToJsonString());
		}

		public void StartGame(int needPower)
		{
			RecoverPower();
			JsonObject result = new JsonObject();
			if (mPower >= needPower)
			{
				mPower -= needPower;
				result["power"] = mPower;
				UnityPlayer.UnitySendMessage(Receiver, "StartGameOK", result.ToJsonString());
			}
			else
			{
				result["power"] = mPower;
				result["error"] = "not enough power";
				UnityPlayer.UnitySendMessage(Receiver, "StartGameError", result.ToJsonString());
			}
		}

		public void InvateFriend()
		{
			Debug.Log("Android: InvateFriend");
		}

		public void Suggest(string content)
		{
			Debug.Log("Android: Suggest " + content);
		}

		public void ShowOff(string uid, string content)
		{
			Debug.Log("Android: ShowOff " + uid + " " + content);
		}

		public void SendWeibo(string content, string imagePath)
		{
			Debug.Log("Android: SendWeibo " + content + " " + imagePath);
		}

		public void Pay(string amount, string desc)
		{
			AnswerPay("Pay " + amount + " " + desc);
		}

		public void SKPay(string code)
		{
			AnswerPay("SKPay " + code);
		}

		public void MMPay(int payId)
		{
			AnswerPay("MMPay " + payId);
		}

		public void ZRPay(int fee, string name, string desc)
		{
			AnswerPay("ZRPay " + fee + " " + name + " " + desc);
		}

		// ADBEvent's static calls (carrier billing order, leaderboard page): accepted and logged.
		public static void order(int payId)
		{
			Debug.Log("Android: order " + payId);
		}

		public static void opeLeaderBoard(int store)
		{
			Debug.Log("Android: opeLeaderBoard " + store);
		}

		void AnswerPay(string call)
		{
			bool paid = NextPayPaid;
			NextPayPaid = false;
			Debug.Log("Android: " + call + (paid ? " -> PaySucess" : " -> PayFailed: unpaid"));
			UnityPlayer.UnitySendMessage(Receiver, paid ? "PaySucess" : "PayFailed", paid ? "paid" : "unpaid");
		}

		void RecoverPower()
		{
			int points = (int)((DateTime.UtcNow - mPowerTime).TotalSeconds / PowerRecoverSeconds);
			if (mPower >= MaxPower)
			{
				mPowerTime = DateTime.UtcNow;
			}
			else if (points > 0)
			{
				mPower = Math.Min(MaxPower, mPower + points);
				mPowerTime = mPowerTime.AddSeconds(points * PowerRecoverSeconds);
			}
		}

		// The board of a type in rank order. There is one account here, so it holds at most the account's
		// best score, and every scope (friends, all, followed) holds the same.
		string Ranks(int type, int scope)
		{
			JsonArray ranks = new JsonArray();
			int best;
			if (mBest.TryGetValue(type, out best))
			{
				JsonObject rank = new JsonObject();
				rank["order"] = 1;
				rank["group"] = scope;
				rank["score"] = best.ToString();
				rank["user"] = User();
				ranks.Add(rank);
			}
			JsonObject result = new JsonObject();
			result["ranks"] = ranks;
			return result.ToJsonString();
		}

		static JsonObject User()
		{
			JsonObject user = new JsonObject();
			user["id"] = LocalUserId;
			user["name"] = Environment.UserName;
			user["screen_name"] = Environment.UserName;
			user["profile_image_url"] = string.Empty;
			return user;
		}
	}
}
