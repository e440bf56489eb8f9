// Stand-in for the server's JSON-RPC service rpc/IGamePlayerService (the game's update check):
// answers {"id":{sign,uid,sid,cVer,upRq},"result":...,"error":...} as GameConnection and
// PacketFactory read it, and the same session values in the SID/UID/SVER/UPDATE-REQUIRED headers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

public class PlayerService
{
	/// <summary>
	/// The server's main and side version; a client whose main version (id.cVer) differs is told
	/// upRq 1 (update required).
	/// </summary>
	private const string MainVersion = "1";
	private const string SideVersion = "0";

	private readonly Dictionary<string, int> mSessions = new Dictionary<string, int>();
	private readonly string mResFile;
	private readonly object mLock = new object();
	private int mNextUid = 1;

	/// <summary>
	/// aResFile, when given, is a JSON list of the packs to offer, [{"ver":2,"url":"a","resName":["a"]}],
	/// as ResourcePacket reads them; it is read at each update call.
	/// </summary>
	public PlayerService(string aResFile)
	{
		mResFile = aResFile;
	}

	/// <summary>
	/// A request without a known sid opens a session (a new sid, and a new uid unless the request
	/// names one above 0).
	/// </summary>
	public string Invoke(string aRequest, IDictionary<string, string> aReplyHeaders)
	{
		JsonNode request;
		try
		{
			request = JsonNode.Parse(aRequest);
		}
		catch (JsonException)
		{
			request = null;
		}
		JsonObject id = request != null ? request["id"] as JsonObject : null;
		string method = request != null && request["method"] != null ? request["method"].ToString() : null;

		string sid = Text(id, "sid");
		int uid;
		lock (mLock)
		{
			if (string.IsNullOrEmpty(sid) || !mSessions.TryGetValue(sid, out uid))
			{
				uid = id != null && id["uid"] != null && id["uid"].GetValue<int>() > 0 ? id["uid"].GetValue<int>() : mNextUid++;
				sid = Guid.NewGuid().ToString("N");
				mSessions[sid] = uid;
			}
		}
		int upRq = Text(id, "cVer") == MainVersion ? 0 : 1;

		JsonObject replyId = new JsonObject();
		replyId["sign"] = Text(id, "sign");
		replyId["uid"] = uid;
		replyId["sid"] = sid;
		replyId["cVer"] = MainVersion + "." + SideVersion;
		replyId["upRq"] = upRq;
		aReplyHeaders["SID"] = sid;
		aReplyHeaders["UID"] = uid.ToString();
		aReplyHeaders["SVER"] = MainVersion + "." + SideVersion;
		aReplyHeaders["UPDATE-REQUIRED"] = upRq.ToString();

		JsonObject reply = new JsonObject();
		reply["id"] = replyId;
		if (method == "update")
		{
			// Op code 0 is the update reply; res lists the resource packs on offer (none without a file).
			JsonObject result = new JsonObject();
			result["opCode"] = 0;
			result["mMV"] = MainVersion;
			result["mSV"] = SideVersion;
			result["res"] = mResFile == null ? new JsonArray() : JsonNode.Parse(File.ReadAllText(mResFile));
			reply["result"] = result;
			reply["error"] = null;
		}
		else
		{
			JsonObject error = new JsonObject();
			error["errorId"] = 1;
			error["message"] = method == null ? "not a JSON-RPC request" : "no such method: " + method;
			reply["result"] = null;
			reply["error"] = error;
		}
		return reply.ToJsonString();
	}

	private static string Text(JsonObject aObject, string aName)
	{
		return aObject != null && aObject[aName] != null ? aObject[aName].ToString() : null;
	}
}
