/*
 * Connects the game to an Android-side social service. Static methods look up Unity's current
 * activity and call its Java methods by name, and most of them do so only while CommonData.isLogin
 * is true. The public instance methods that take one string parse JSON replies into the static
 * fields here, then refresh start-screen or result-screen UI. Every ranking reply goes through
 * GetMyRank, which picks its target list from rankType, so the request that set rankType must be
 * the one whose reply arrives next. CompareRank needs both myRankPreList and myRankList filled
 * before it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using LitJson;

public class SinaSdk : MonoBehaviour
{
    /// <summary>
    /// Selects which list GetMyRank fills; rankType is private and only Null and Distance are ever
    /// assigned to it here.
    /// </summary>
    public enum Rank_Type
    {
        Null = -1,
        Distance,
        Design,
        Normal,
    }

    /// <summary>
    /// Scope codes passed to the Java side as the second argument of rank requests;
    /// rank_scope_friend defaults to 0.
    /// </summary>
    public static int rank_scope_all = 1;
    public static int rank_scope_friend;
    public static int rank_scope_attention = 2;

    /// <summary>
    /// Set by RankList or RankDistanceList and read when a rank reply arrives; it starts as Null,
    /// so a reply with no prior request fills myRankList.
    /// </summary>
    private static Rank_Type rankType = Rank_Type.Null;

    public static bool isLogin;
    /// <summary>
    /// Parsed from the login callbacks' uid and compared with each parsed user's id to find the
    /// player's own rank entry.
    /// </summary>
    public static long userId;

    public static User SU;
    public static List<Rank> myRankPreList;
    public static List<Rank> myRankList;
    /// <summary>
    /// When true, the next Null-type rank reply runs CompareRank instead of ShowRank, and the flag
    /// is then cleared.
    /// </summary>
    public static bool isCompareRank;

    public static List<SinaMessage> MsgContent;

    /// <summary>
    /// Filled by CompareRank with the entry that follows the player in the current list.
    /// </summary>
    public static Rank upUserRank;
    public static Rank myRank;

    public static List<Rank> myDistanceRank;

    void Start()
    {

    }
    void Update()
    {
    }

    /// <summary>
    /// Stores the activity's synchronous bool answer in CommonData.isLogin; only a false answer
    /// refreshes the login button here, while CheckLoginSucess refreshes it on success.
    /// </summary>
    public static void CheckLogin()
    {
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		CommonData.isLogin = jo.Call<bool>("CheckLogin");

        if (!CommonData.isLogin)
        {
            StartController.Controller().iUI.SetWeiboLoginBtn();
        }
    }

    public static void Login()
    {
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("Login");
    }

    /// <summary>
    /// CommonData.isLogin is not cleared here.
    /// </summary>
    public static void Logout()
    {
        if (CommonData.isLogin)
        {
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("Logout");
        }
    }

    public static void GetUserInfo()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("GetUser");
    }

    /// <summary>
    /// Maps challengeId to the Java-side code: 3 sends 1, 1 sends 2, 0 sends 3, and any other id
    /// sends nothing. For example, RankList(1, rank_scope_friend) calls GetMyRank(2, 0).
    /// </summary>
    public static void RankList(int challengeId, int scope)
    {
        // Reset even when not logged in, so a later reply lands in myRankList rather than
        // myDistanceRank.
        rankType = Rank_Type.Null;
        if (CommonData.isLogin)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (challengeId == 3)
            {
                jo.Call("GetMyRank", 1, scope);
            }
            else if (challengeId == 1)
            {
                jo.Call("GetMyRank", 2, scope);
            }
            else if (challengeId == 0)
            {
                jo.Call("GetMyRank", 3, scope);
            }
        }
    }

    /// <summary>
    /// Uses the same id mapping as RankList, but the reply is parsed by GetMyRankPre, and rankType
    /// is left unchanged.
    /// </summary>
    public static void RankPreList(int challengeId,int scope)
    {
        if (CommonData.isLogin)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (challengeId == 3)
            {
                jo.Call("GetMyRankPre", 1, scope);
            }
            else if (challengeId == 1)
            {
                jo.Call("GetMyRankPre", 2, scope);
            }
            else if (challengeId == 0)
            {
                jo.Call("GetMyRankPre", 3, scope);
            }
        }
    }

    /// <summary>
    /// Code 2 with scope 1 is the same request that RankList(1, rank_scope_all) sends, so only
    /// rankType tells the two replies apart.
    /// </summary>
    public static void RankDistanceList()
    {
        rankType = Rank_Type.Distance;
        if (CommonData.isLogin)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("GetMyRank", 2, SinaSdk.rank_scope_all);
        }
    }

    /// <summary>
    /// Uses the same challengeId mapping as RankList, with the score as the second argument; for
    /// example, UpdateRank(500, 0) calls UpdateRank(3, 500).
    /// </summary>
    public static void UpdateRank(int score, int challengeId)
    {
        if (CommonData.isLogin)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (challengeId == 3)
            {
                jo.Call("UpdateRank", 1, score);
            }
            else if (challengeId == 1)
            {
                jo.Call("UpdateRank", 2, score);
            }
            else if (challengeId == 0)
            {
                jo.Call("UpdateRank", 3, score);
            }
        }
    }

    public static void InvateFriend()
    {
        if (CommonData.isLogin)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("InvateFriend");
        }
    }

    public static void Suggest(string content)
    {
        if (CommonData.isLogin)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("Suggest", content);
        }
    }

    public static void ShowOff(string uid,string content)
    {
        if (CommonData.isLogin)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("ShowOff", uid, content);
        }
    }

    public static void SendWeiBo(string content, string imgUrl)
    {
        if (CommonData.isLogin)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("SendWeibo", content, imgUrl);
        }
    }

    public static void GetNotice()
    {
        if (CommonData.isLogin)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("GetMessage");
        }
    }

    public static void GetPower()
    {
        if (CommonData.isLogin)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("GetPower");
        }
    }

    /// <summary>
    /// Unlike the other service calls, this one does not check CommonData.isLogin.
    /// </summary>
    public static void StartGame(int needPower)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("StartGame",needPower);
    }

    public static void Pay(string aMount, string desc)
    {
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("Pay", aMount, desc);
    }

    /// <summary>
    /// The login flag is set before long.Parse, so a non-numeric uid throws with isLogin already
    /// true and the remaining steps skipped.
    /// </summary>
    public void LoginSucess(string uid)
    {
        CommonData.isLogin = true;

        userId = long.Parse(uid);

        StartController.Controller().iUI.SetWeiboLoginBtn();


        UmengSdk.GetEvent("WEIBO_LOGIN");

        // GetNotice checks CommonData.isLogin, so it must run after the flag is set above.
        GetNotice();
        GetUserInfo();
    }

    /// <summary>
    /// Does the same as LoginSucess but sends no analytics event.
    /// </summary>
    public void CheckLoginSucess(string uid)
    {
        CommonData.isLogin = true;

        userId = long.Parse(uid);

        StartController.Controller().iUI.SetWeiboLoginBtn();

        GetNotice();
        GetUserInfo();
    }

    /// <summary>
    /// Replaces SU with a fresh User each time, so keys missing from the JSON take ReadJson's
    /// defaults rather than keeping old values.
    /// </summary>
    public void GetUserInfo(string userJson)
    {
        JsonData userData = JsonMapper.ToObject(userJson);

        SU = new User();
        SU.ReadJson(userData);

        StartController.Controller().iUI.SetUserUI();
    }

    /// <summary>
    /// The distance branch does not reset myRank, so a matching entry there also overwrites it
    /// through Rank.ReadJson.
    /// </summary>
    public void GetMyRank(string rankJson)
    {
        JsonData rankData = JsonMapper.ToObject(rankJson);
        if (rankType == Rank_Type.Distance)
        {
            if (myDistanceRank == null)
            {
                myDistanceRank = new List<Rank>();
            }

            myDistanceRank.Clear();

            if (rankData["ranks"] != null && rankData["ranks"].Count > 0)
            {
                for (int i = 0; i < rankData["ranks"].Count; i++)
                {
                    Rank aRank = new Rank();
                    aRank.ReadJson(rankData["ranks"][i]);
                    myDistanceRank.Add(aRank);
                }
            }

            // Runs even when the ranks array is empty, and then shows an emptied list.
            StartController.Controller().iUI.iUILevel.GetComponent<UIStartLevel>().SetFriendPic();
        }
        else if (rankType == Rank_Type.Null)
        {
            if (myRankList == null)
            {
                myRankList = new List<Rank>();
            }

            myRankList.Clear();

			// Cleared so that Rank.ReadJson below sets it again only if the player appears in this
			// reply.
			myRank = null;

            if (rankData["ranks"] != null && rankData["ranks"].Count > 0)
            {
                for (int i = 0; i < rankData["ranks"].Count; i++)
                {
                    Rank aRank = new Rank();
                    aRank.ReadJson(rankData["ranks"][i]);
                    myRankList.Add(aRank);
                }
            }



            // CompareRank reads myRankPreList, so the pre-list reply must already have been
            // parsed.
            if (isCompareRank)
            {
                CompareRank();
                isCompareRank = false;
            }
            else
            {
                StartController.Controller().iUI.ShowRank();
            }
        }
    }

    /// <summary>
    /// Fills myRankPreList regardless of rankType; parsing entries can also replace myRank through
    /// Rank.ReadJson.
    /// </summary>
    public void GetMyRankPre(string rankJson)
    {
        JsonData rankData = JsonMapper.ToObject(rankJson);
        
        {
            if (myRankPreList == null)
            {
                myRankPreList = new List<Rank>();
            }
            
            myRankPreList.Clear();
            
            if (rankData["ranks"] != null && rankData["ranks"].Count > 0)
            {
                for (int i = 0; i < rankData["ranks"].Count; i++)
                {
                    Rank aRank = new Rank();
                    aRank.ReadJson(rankData["ranks"][i]);
                    myRankPreList.Add(aRank);
                }
            }
        }
    }

    /// <summary>
    /// Requests the friend-scope ranking for CommonData.cType; because RankList resets rankType to
    /// Null, the reply fills myRankList and then goes to CompareRank or ShowRank, depending on
    /// isCompareRank.
    /// </summary>
    public void UpdateRankResult(string resultJson)
    {
        JsonData resultData = JsonMapper.ToObject(resultJson);
		int i = AbsJsonObject.ReadInt("order", resultData, -1);
        RankList(CommonData.cType, SinaSdk.rank_scope_friend);
    }

    public void Power(string pJson)
    {
		JsonData powerData = JsonMapper.ToObject (pJson);

		// A missing key stores -1 for either power value.
		CommonData.sPower = AbsJsonObject.ReadInt("power", powerData, -1);
		CommonData.sPowerMax = AbsJsonObject.ReadInt("max_power", powerData, -1);
    }

    /// <summary>
    /// Only the power value is refreshed from this reply before the game scene loads.
    /// </summary>
    public void StartGameOK(string strJson)
    {
		JsonData powerData = JsonMapper.ToObject (strJson);
		CommonData.sPower = AbsJsonObject.ReadInt("power", powerData, -1);

        StartController.Controller().LoadGameScene1();
    }

    public void StartGameError(string errJson)
    {
        // Closes the loading UI only if it is showing; the error payload is not read.
        if (StartController.Controller().LoadUI.IsPop())
        {
            StartController.Controller().LoadUI.Close();
        }
    }

    /// <summary>
    /// The message is ignored, and an empty string is passed on.
    /// </summary>
    public void PaySucess(string msg)
    {
        AliPay.OnPurchaseSuccessful(string.Empty);
    }

    public void PayFailed(string msg)
    {
        AliPay.OnPurchaseFailed(string.Empty);
    }

    /// <summary>
    /// Finds the entry after the player in the previous list (or the player's own entry if the
    /// player is last) and compares it with the entry after the player in the current list. For
    /// example, previous [A, me, B] and current [C, me, D] give preUser B; D differs, so myRank is
    /// me, upUserRank is D, and the panel shows. With current [C, me, B], nothing shows.
    /// </summary>
    public void CompareRank()
    {
        upUserRank = null;
        // If the player is absent from the previous list, preUser keeps uid 0, so any following
        // entry with a non-zero uid passes the check.
        User preUser = new User();
        // There is no break, so the last matching entry decides preUser.
        for (int i = 0; i < myRankPreList.Count; i++)
        {
            if (myRankPreList[i].user.uid == userId)
            {
                if (i + 1 < myRankPreList.Count)
                {
                    preUser = myRankPreList[i + 1].user;
                }
                else
                {
                    preUser = myRankPreList[i].user;
                }
            }
        }

        for (int i = 0; i < myRankList.Count; i++)
        {
            if (myRankList[i].user.uid == userId)
            {
                // An entry must follow the player; if the player is last in the current list,
                // nothing shows and upUserRank stays null.
                if (i + 1 < myRankList.Count && (myRankList[i + 1].user.uid != preUser.uid || preUser.uid == userId))
                {
                    myRank = myRankList[i];
                    upUserRank = myRankList[i + 1];
                    NGUITools.SetActive(GameController.Controller().iUI.iResult.GetComponent<UIGameResult>().sinaShow.gameObject, true);
                    GameController.Controller().iUI.iResult.GetComponent<UIGameResult>().sinaShow.SetUI();
                    break;
                }
            }
        }
    }

    public void Message(string msgJson)
    {
        JsonData msgData = JsonMapper.ToObject(msgJson);
        // MsgContent stays null for an empty array, and the notice panel opens only when there is
        // at least one message.
        MsgContent = null;

        if (msgData["messages"].Count > 0)
        {
            MsgContent = new List<SinaMessage>();
            for (int i = 0; i < msgData["messages"].Count; i++)
            {
                SinaMessage aMessage = new SinaMessage();
                aMessage.ReadJson(msgData["messages"][i]);
                MsgContent.Add(aMessage);
            }
        }

        if (MsgContent != null && MsgContent.Count > 0)
        {
            NGUITools.SetActive(StartController.Controller().sNotice.gameObject, true);
            StartController.Controller().sNotice.SetContent();
        }
    }

    public class User : AbsJsonObject
    {
        public long uid;
        public string name;
        public string screen_name;
        public string profile_image_url;

        public User()
        {
        }

        public override void ReadJson(JsonData aData)
        {
            base.ReadJson(aData);

            // Absent keys give -1 for the id and null for the strings.
            uid = AbsJsonObject.ReadLong("id", aData, -1L);
            name = AbsJsonObject.ReadString("name", aData, null);
            screen_name = AbsJsonObject.ReadString("screen_name", aData, null);
            profile_image_url = AbsJsonObject.ReadString("profile_image_url", aData, null);
        }
    }

    public class Rank : AbsJsonObject
    {
        public User user;
        public int order;
        public int group;
        public string score;

        public Rank()
        {
        }

        public override void ReadJson(JsonData aData)
        {
            base.ReadJson(aData);

            order = AbsJsonObject.ReadInt("order", aData, -1);
            group = AbsJsonObject.ReadInt("group", aData, -1);
            score = AbsJsonObject.ReadString("score", aData, null);
            // An entry whose user is not a JSON object keeps user as null.
            if (AbsJsonObject.IsObject(aData["user"]))
            {
                user = new User();
                user.ReadJson(aData["user"]);

                // Copies the player's own entry into the shared static myRank, whichever list is
                // being parsed; the group value is not copied.
                if (user.uid == userId)
                {
                    myRank = new Rank();
                    myRank.order = this.order;
                    myRank.score = this.score;
                    myRank.user = this.user;
                }
            }
        }
    }

    /// <summary>
    /// Holds one element of the messages array handled by Message; absent keys give -1 or null.
    /// </summary>
    public class SinaMessage : AbsJsonObject
    {
        public int id;
        public int type;
        public string title;
        public string content;
        public long time_long;

        public SinaMessage()
        { }

        public override void ReadJson(LitJson.JsonData aData)
        {
            base.ReadJson(aData);

            id = AbsJsonObject.ReadInt("id", aData, -1);
            type = AbsJsonObject.ReadInt("type", aData, -1);
            title = AbsJsonObject.ReadString("title", aData, null);
            content = AbsJsonObject.ReadString("content", aData, null);
            time_long = AbsJsonObject.ReadLong("time_long", aData, -1L);
        }
    }
}
