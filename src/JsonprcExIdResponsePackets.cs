/*
 * Holds the session data of a reply: sign, uid, sid, server version and an update flag.
 * PacketFactory.GetExIDPacket builds one through CreateMe from the reply's id object, and
 * GameConnection.GetResponseHeader fills one by hand from the headers. GameConnection then passes
 * the packet to its update handler.
 */
using UnityEngine;
using LitJson;

public class JsonprcExIdResponsePackets : BaseServerPacket
{
	private const int opCode = 241;
	
	public string sign;
	public int uid;
	public string sid;
	public string cVer;
	public int upRq;
		
	public JsonprcExIdResponsePackets()
	{
	}
	
	public override int GetOpcode()
	{
		return opCode;
	}
	
	public static int GetStaticID()
	{
		return opCode;
	}
	
	public static BaseServerPacket CreateMe(JsonData json)
	{
		JsonprcExIdResponsePackets p = new JsonprcExIdResponsePackets();
		p.sign = AbsJsonObject.ReadString("sign", json);
		p.sid = AbsJsonObject.ReadString("sid", json);
		p.cVer = AbsJsonObject.ReadString("cVer", json);
		p.uid = AbsJsonObject.ReadInt("uid", json, -1);
		p.upRq = AbsJsonObject.ReadInt("upRq", json, -1);
		
		return p;
	}
}
