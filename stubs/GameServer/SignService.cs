// Stand-in for the server side of the daily sign-in (hwdd/login.do, hwdd/signIn.do): users found or
// created by userName/pwd, and the days each user punched in. Answers carry every SignJson field.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

public class SignService
{
	/// <summary>
	/// The shop items given for the 1st to 7th punch-in of a cycle: the game's hidden shop items
	/// (src/Resources/Shop.json "hide"); SignUI shows one cell per id.
	/// </summary>
	public static readonly int[] RewardShopIDs = new int[] { 100, 101, 102, 103, 104, 105, 106 };

	private class User
	{
		public int Id;
		public string Name;
		public string Pwd;
		public List<DateTime> Days = new List<DateTime>();
	}

	private readonly Dictionary<string, User> mUsers = new Dictionary<string, User>();
	private readonly object mLock = new object();
	private int mNextId = 10001;

	/// <summary>
	/// Empty userName or pwd: a new user with a new name and password. A known name: that user if
	/// the password matches, else result false. An unknown name: a user of that name and password.
	/// </summary>
	public string Login(IDictionary<string, string> aForm)
	{
		string name = Field(aForm, "userName");
		string pwd = Field(aForm, "pwd");
		lock (mLock)
		{
			User user;
			if (name.Length == 0 || pwd.Length == 0)
			{
				user = Create("player" + mNextId, RandomNumberGenerator.GetHexString(8, true));
			}
			else if (!mUsers.TryGetValue(name, out user))
			{
				user = Create(name, pwd);
			}
			else if (user.Pwd != pwd)
			{
				return Answer(null, aForm, false, "wrong password");
			}
			return Answer(user, aForm, true, Notice(user));
		}
	}

	/// <summary>
	/// Records today's punch-in of the user; refused (result false) for an unknown user, a wrong
	/// password, or a second punch-in the same day.
	/// </summary>
	public string SignIn(IDictionary<string, string> aForm)
	{
		lock (mLock)
		{
			User user;
			if (!mUsers.TryGetValue(Field(aForm, "userName"), out user) || user.Pwd != Field(aForm, "pwd"))
			{
				return Answer(null, aForm, false, "unknown user");
			}
			if (user.Days.Contains(DateTime.Today))
			{
				return Answer(user, aForm, false, "already punched in today");
			}
			user.Days.Add(DateTime.Today);
			return Answer(user, aForm, true, Notice(user));
		}
	}

	private User Create(string aName, string aPwd)
	{
		User user = new User();
		user.Id = mNextId++;
		user.Name = aName;
		user.Pwd = aPwd;
		mUsers[aName] = user;
		return user;
	}

	/// <summary>
	/// punchInTimes counts the days before today, in the current cycle of RewardShopIDs.Length days;
	/// the cell at that index is today's. ifCanPunchIn is false once today is recorded.
	/// </summary>
	private static string Answer(User aUser, IDictionary<string, string> aForm, bool aResult, string aNotice)
	{
		int before = 0;
		bool today = false;
		if (aUser != null)
		{
			foreach (DateTime day in aUser.Days)
			{
				if (day < DateTime.Today)
				{
					before++;
				}
				else
				{
					today = true;
				}
			}
		}
		JsonArray shopIDs = new JsonArray();
		foreach (int id in RewardShopIDs)
		{
			shopIDs.Add(id);
		}
		JsonObject json = new JsonObject();
		json["result"] = aResult;
		json["notice"] = aNotice;
		json["channel"] = Field(aForm, "channel");
		json["punchInTimes"] = before % RewardShopIDs.Length;
		json["ifCanPunchIn"] = aUser != null && !today;
		json["userId"] = aUser != null ? aUser.Id : 0;
		json["userName"] = aUser != null ? aUser.Name : string.Empty;
		json["pwd"] = aUser != null ? aUser.Pwd : string.Empty;
		json["shopID"] = shopIDs;
		return json.ToJsonString();
	}

	private static string Notice(User aUser)
	{
		return aUser.Name + " punched in on " + aUser.Days.Count + " days";
	}

	private static string Field(IDictionary<string, string> aForm, string aName)
	{
		string value;
		return aForm.TryGetValue(aName, out value) && value != null ? value : string.Empty;
	}
}
