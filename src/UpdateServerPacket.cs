/*
 * Wraps the result object of an update call. CreateMe keeps the JsonData in tUpdateJD exactly as
 * given, without reading any field, and the class registers under opCode 0, which URL_METHODS
 * names as the update reply's opcode.
 */
using UnityEngine;
using LitJson;

public class UpdateServerPacket : BaseServerPacket
{
	private const int opCode = 0;
	
	public JsonData tUpdateJD;
	public UpdateServerPacket()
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
		UpdateServerPacket p = new UpdateServerPacket();
		p.tUpdateJD = json;
		return p;
	}
}
