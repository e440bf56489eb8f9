/*
 * Holds static connection settings: the version numbers and uid that GameConnection writes into
 * request headers, and the URL_METHODS table that DoRequest indexes by requestId.
 */
using UnityEngine;

public class NetworkSetting
{
	public class UrlMethod
	{
		public string url;
		public string method;
		public int    id;
		public int rOpCode;
		public UrlMethod(string a_url,string a_method,int a_id,int a_opcode)
		{
			url = a_url;
			method = a_method;
			id = a_id;
			rOpCode = a_opcode;
		}
	}
	
	public const bool IS_GZIP = true;
	
	
	public static string mServerUrl = null;
	public static int    mServerId = -1;
	

	
	public static string mMainVersion = "1";
	public static string mSideVersion = "0";
	public static int mUid = 0;
	
    private static readonly string[] URL_ARRAY = {
		"http://game.example/rpc/IGamePlayerService",
	};

	
    /// <summary>
    /// Index 1 is the update call: its id 1 equals its position, and its reply is built as an
    /// UpdateServerPacket because rOpCode is that class's opCode.
    /// </summary>
    public static readonly UrlMethod[] URL_METHODS = new UrlMethod[]
    {
        null,
 
        new UrlMethod(URL_ARRAY[0],"update",1,UpdateServerPacket.GetStaticID()),

    };
    
}
