/*
 * Runs one JSON-RPC call at a time over HTTP and passes the result to a GameObject by SendMessage.
 * Connection() creates the single component, and InitConnection must then supply the PacketFactory
 * and base URL before DoRequest is used. DoRequest builds the headers and a gzipped body and
 * starts WaitForRequest. That coroutine decodes the reply, refreshes the session values and sets
 * iHttpStaut to 1. The next Update then runs UpdateHttp, which parses the result and calls the
 * completion or error method, and iResponseStr stays readable afterwards through the GetError
 * methods.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.GZip;

[AddComponentMenu("NGFrame/Game/Game Connection")]



public class GameConnection : BaseConnection
{
    private class HandlerHttpInfo
	{
		public int id;
		public string url;
		public string method;
		public int opCode;
		public GameObject hObject;
		public string hCompletFuction;
		public string hErrorFuction;
		public HandlerHttpInfo(NetworkSetting.UrlMethod a_method,GameObject a_object,string a_completFunc,string a_errorFunc)
		{
			id = a_method.id;
			url = a_method.url;
			method = a_method.method;
			opCode = a_method.rOpCode;
			hObject = a_object;
			hCompletFuction = a_completFunc;
			hErrorFuction = a_errorFunc;
		}
	}

	private static GameObject container;

	private int uId;
	private HandlerHttpInfo iGameHandler;
    
    private static GameConnection ins = null;
    /// <summary>
    /// Creates a GameObject named GameConnection to host the component on first use, and again if
    /// the old one was destroyed, because Unity's null check on ins is then true.
    /// </summary>
    public static GameConnection Connection()
    {
    	if (!ins)
    	{
	    	container = new GameObject();
	    	container.name = "GameConnection";
	    	ins = container.AddComponent<GameConnection>();
    	}
       	return ins;
    }

    private GameObject iUpHandler;
	
	
	private PacketFactory iFactory;

	private string iBaseUrl;
	
	


	public void InitConnection(PacketFactory factory,string baseUrl)
	{
		iFactory = factory;
		if (string.IsNullOrEmpty(baseUrl))
		{
			iBaseUrl = string.Empty;
		}
		else
		{
			iBaseUrl = baseUrl;
		}
	}
	
	public void SetUpdateHandler(GameObject a_object)
	{
		iUpHandler = a_object;
	}
	
	protected override void AddRequestHeader()
	{
		// A new table for each request keeps Hashtable.Add from throwing on keys left by the
		// previous call, and the table must exist before base.AddRequestHeader adds to it. With
		// mMainVersion "1" and mSideVersion "0", the cVer header is "1.0" while eId.cVer is just
		// "1".
		iHeaders = new Hashtable();
		iHeaders.Add("cVer", string.Empty+NetworkSetting.mMainVersion+"."+NetworkSetting.mSideVersion);
		eId.cVer = string.Empty+NetworkSetting.mMainVersion;
		// uid is sent when mUid is 0 or more; it starts at 0, so it is sent unless it is set to a
		// negative value.
		if (NetworkSetting.mUid >= 0)
		{
			iHeaders.Add("uid", NetworkSetting.mUid);
			eId.uid = NetworkSetting.mUid;
		}
		
		base.AddRequestHeader();
		
		iHeaders.Add("Content-Type","application/json");

	}
	
	/// <summary>
	/// Fills a JsonprcExIdResponsePackets from the response headers. UPDATE-REQUIRED is read only
	/// when SVER is present, a SID header replaces the static sId, and UID updates both the packet
	/// and uId. int.Parse throws if UID or UPDATE-REQUIRED is not numeric.
	/// </summary>
	protected void GetResponseHeader(WWW nHttp,out JsonprcExIdResponsePackets ex_id_packge)
	{
		Debug.Log("GetResponseHeader");
		string headerPairStr = string.Empty;
		foreach (KeyValuePair<string, string> pair in nHttp.responseHeaders)
		{
			headerPairStr+=string.Format("{0} : {1}\n", pair.Key, pair.Value);
		}
		Debug.Log("headerPairStr:"+headerPairStr);
		ex_id_packge = new JsonprcExIdResponsePackets();

		if (nHttp.responseHeaders.ContainsKey("SVER"))
		{
			ex_id_packge.cVer = nHttp.responseHeaders["SVER"];
			if (nHttp.responseHeaders.ContainsKey("UPDATE-REQUIRED"))
			{
				ex_id_packge.upRq = int.Parse(nHttp.responseHeaders["UPDATE-REQUIRED"]);
			}

		}
		
		if (nHttp.responseHeaders.ContainsKey("SID"))
		{
			sId = nHttp.responseHeaders["SID"];
			ex_id_packge.sid = sId;
		}
		if (nHttp.responseHeaders.ContainsKey("UID"))
		{
			string svrUid = nHttp.responseHeaders["UID"];
			ex_id_packge.uid = int.Parse(svrUid);
			uId = int.Parse(svrUid);
		}
	}
	
	/// <summary>
	/// Produces an object with jsonrpc, method, id and params fields, where id is the ExtraId
	/// object and a_params becomes the params array; the id argument is not written anywhere.
	/// </summary>
	protected override string InvokeMethod(string method, int id, params object[] a_params)
	{
		string p_string = string.Empty;
				
		p_string = AbsJsonObject.AddAttr(p_string,"jsonrpc", "1.1");
		p_string = AbsJsonObject.AddAttr(p_string,"method", method);
		p_string = AbsJsonObject.AddObjAttr(p_string,"id", eId.GetJsonBody());
		p_string = AbsJsonObject.AddArrayAttr(p_string,"params", a_params);
		
		return AbsJsonObject.AddObjMark(p_string);
	}
	
	private string iResponseStr;
	
	/// <summary>
	/// Only one request is tracked: a new call replaces iGameHandler and iResponseStr of any
	/// request still running, whose reply is then dropped.
	/// </summary>
	public override void DoRequest(GameObject rHandler,string rCompletFunc,string rErrorFunc,int requestId, params object[] a_params)
	{
		iGameHandler = new HandlerHttpInfo(NetworkSetting.URL_METHODS[requestId],rHandler,rCompletFunc,rErrorFunc);
		
		eId = new ExtraId();
		
		AddRequestHeader();
		
		string body =  InvokeMethod(iGameHandler.method,iGameHandler.id,a_params);
		Debug.Log("Net Send:"+body);
		byte[] sendData;
		
		sendData = GetSendingBuffer(body);
		
		
		// 2 means waiting for the reply, 1 means a reply is ready for UpdateHttp, and 0 or less
		// means idle.
		iHttpStaut = 2;

		iResponseStr = null;

		Debug.Log("URL:"+iBaseUrl+iGameHandler.url);
		WWW nHttp = new WWW(iBaseUrl+iGameHandler.url,sendData,iHeaders);
		StartCoroutine(WaitForRequest(nHttp));
		
	}
	
	private IEnumerator WaitForRequest(WWW nHttp)
	{
		// The HandlerHttpInfo is captured before yielding and compared by reference afterwards,
		// which is how a superseded reply is detected.
		HandlerHttpInfo handler = iGameHandler;
	    yield return nHttp;
		if (handler != iGameHandler)
		{
			yield break;
		}
		// check for errors
	    if (string.IsNullOrEmpty(nHttp.error))
	    {
	    	iHttp = nHttp;
	    	if (iResponseStr == null)
	    	{
				iResponseStr = GetResievedString(nHttp.bytes);
			}
			Debug.Log("Net Response:"+iResponseStr);
			JsonprcExIdResponsePackets exIdPkg;
			// Session values come from the body's id field when GetExIDPacket yields a packet and
			// from the response headers otherwise; either way iUpHandler receives the packet.
			int upResult = iFactory.GetExIDPacket(iResponseStr,out exIdPkg);
			if (exIdPkg != null)
			{
				sId = exIdPkg.sid;
				uId = exIdPkg.uid;
			}
			else
			{
				GetResponseHeader(nHttp,out exIdPkg);
			}

			if (iUpHandler != null)
			{
				iUpHandler.SendMessage("OnServerUpdate",exIdPkg,SendMessageOptions.DontRequireReceiver);
			}
			

			// Moves from 2 to 1, so the reply is parsed by the next Update.
			iHttpStaut--;
	    }
	    else
	    {
			Debug.Log("Http error");
			Debug.Log(nHttp.error);
			iHttp = nHttp;
			JsonprcExIdResponsePackets exIdPkg;
			GetResponseHeader(nHttp,out exIdPkg);
			// Transport failures report -10, which is distinct from the -1, -2 and -3 results that
			// UpdateHttp passes on from PacketFactory.GetPacket.
			iGameHandler.hObject.SendMessage(iGameHandler.hErrorFuction,-10,SendMessageOptions.DontRequireReceiver);
			iHttpStaut = 0;
	    }
	}
	
	protected override void UpdateHttp()
	{
		// Acts only when iHttpStaut is exactly 1 and then lowers it to 0, so each reply is
		// delivered once.
		if (iHttpStaut <= 0)
		{
			return;
		}
		if (iHttpStaut > 1)
		{
			return;
		}
		
		iHttpStaut--;
		BaseServerPacket resultObject;
		// rs is 0 on success. -1 (error object), -2 (neither result nor error) and -3 (no creator
		// for the opCode) go to the error method.
		int rs = iFactory.GetPacket(iResponseStr,out resultObject,iGameHandler.opCode);
		if (rs>=0)
		{
			iGameHandler.hObject.SendMessage(iGameHandler.hCompletFuction,resultObject,SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			iGameHandler.hObject.SendMessage(iGameHandler.hErrorFuction,rs,SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Returns 0 before any reply is stored; otherwise PacketFactory returns the error's errorId,
	/// or 0 when the reply has no error.
	/// </summary>
	public int GetErrorID()
	{
		if (iResponseStr!=null)
		{
			return iFactory.GetErrorPacketID(iResponseStr);
		}
		return 0;
	}
	
	/// <summary>
	/// Throws while no reply is stored, including while a request is in flight, since DoRequest
	/// clears iResponseStr; PacketFactory throws when the reply has no error or no message.
	/// </summary>
	public string GetErrorMessage()
	{
		if (iResponseStr == null)
		{
			throw new System.Exception("connection is null");
		}
		return iFactory.GetErrorMessage(iResponseStr);
	}
	
	public LitJson.JsonData GetErrorPacket()
	{
		if (iResponseStr == null)
		{
			throw new System.Exception("connection is null");
		}
		try
		{
			return iFactory.GetErrorPacket(iResponseStr);
		}
		catch (Exception ex)
		{
			throw ex;
		}
		
	}
}
