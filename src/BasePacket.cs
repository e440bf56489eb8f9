/*
 * Base of all packets, holding an id, an opCode and a raw JSON string that callers store with
 * SetJsonString and read back with GetJsonString.
 */
using UnityEngine;

public abstract class BasePacket
{
	protected int id;
	protected string mJsonString;
	
	public int opCode;

	protected BasePacket() {}
	
	public string GetJsonString()
	{
		return mJsonString;
	}
	
	public void SetJsonString(string aJson)
	{
		mJsonString = aJson;
	}
}
