/*
 * Supplies the shared plumbing for HTTP connections that run as a Unity component: request
 * headers, gzip packing of outgoing bodies, gzip unpacking of replies and a per-frame poll. A
 * subclass fills iHeaders and eId in AddRequestHeader, builds the body with InvokeMethod and packs
 * it with GetSendingBuffer. Once iHttp holds the finished WWW, the subclass reads the reply back
 * with GetResievedString, and Update passes each frame to the subclass's UpdateHttp. sId is
 * static, so a session id stored by one connection is sent by all of them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;
using System.Text;

public abstract class BaseConnection : MonoBehaviour
{

	protected static string sId = string.Empty;
	
	protected class ExtraId : AbsJsonObject
	{ 
		public string sign;
		public int uid;
		public string sid;
		public string cVer;
		
		public ExtraId(){}
		
		/// <summary>
		/// Declared new rather than override, so this body runs only when the call goes through an
		/// ExtraId reference, as GameConnection.InvokeMethod does with eId; the fields are appended
		/// in the order sign, uid, sid, cVer.
		/// </summary>
		public new virtual string GetJsonBody()
		{
			string ret = string.Empty;
			ret = AbsJsonObject.AddAttr(ret,"sign", sign);
			ret = AbsJsonObject.AddAttr(ret,"uid", uid);
			ret = AbsJsonObject.AddAttr(ret,"sid", sid);
			ret = AbsJsonObject.AddAttr(ret,"cVer", cVer);
			return ret;
		}
	}

	
	public abstract void DoRequest(GameObject rHandler,string rCompletFunc,string rErrorFunc,int requestId, params object[] a_params);
	
	protected WWW iHttp;
	protected Hashtable iHeaders;

	protected abstract string InvokeMethod(string method,int id,params object[] a_params);
	
	protected int iHttpStaut;
	protected ExtraId eId;
	
	protected virtual void AddRequestHeader()
	{
		// Expects iHeaders and eId to be created already by the subclass; the sid header and
		// eId.sid are set only once a session id has been stored.
		if (!string.IsNullOrEmpty(sId))
		{
			iHeaders.Add("sid", sId);
			eId.sid = sId;
		}
		iHeaders.Add("Accept-Encoding","gzip, deflate");
		iHeaders.Add("Content-Encoding","gzip");
	}
	
	protected byte[] GetSendingBuffer(string content)
	{
		return GetSendingBuffer(System.Text.Encoding.UTF8.GetBytes(content));
	}
	

	protected byte[] GetSendingBuffer(byte[] data)
	{
		MemoryStream mem = new MemoryStream();
		
		GZipOutputStream gz = new GZipOutputStream(mem);
		gz.Write(data, 0, data.Length);
		// Closing the gzip stream flushes its trailer into mem, so mem must be read only after
		// this call or the archive is incomplete.
		gz.Close();

		byte [] o_buff = mem.ToArray();
		mem.Close();
		return o_buff;
	}
	
	protected byte[] GetResievedBuffer(byte[] data)
	{	
		bool is_gzip = false;
		// Decompresses only when the CONTENT-ENCODING response header contains gzip and otherwise
		// returns the bytes unchanged; iHttp must already hold the finished request.
		if (iHttp.responseHeaders.ContainsKey("CONTENT-ENCODING"))
		{
			string content_encoding = iHttp.responseHeaders["CONTENT-ENCODING"];
			if (content_encoding.Contains("gzip"))
			{
				is_gzip = true;
			}
		}
		if (is_gzip)
		{
			MemoryStream ms = new MemoryStream(data);
			GZipInputStream gzi = new GZipInputStream(ms);
			MemoryStream ms2 = new MemoryStream();
			int size=0;
			byte[] writeData = new byte[4096];
			// Reads 4096-byte chunks until Read returns 0, so a 10000-byte payload arrives as
			// 4096, 4096 and 1808 bytes.
			while(true)
			{
			    size = gzi.Read(writeData, 0, writeData.Length );
			    if ( size > 0 )
			    {
			        ms2.Write(writeData,0,size);
			    }
			    else
			    {
			        break;
			    }
			}
			return ms2.ToArray();
		}
		else
		{
			return data;
		}
	}
	
	protected string GetResievedString(byte[] data)
	{
		byte[] resied_data = GetResievedBuffer(data);
		if (resied_data == null)
		{
			return null;
		}
		else
		{
			return Encoding.UTF8.GetString(resied_data);
		}
	}
	
	public void CloseConnection()
	{
		iHttp.Dispose();
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdateHttp();
	}
	
	protected abstract void UpdateHttp();

}
