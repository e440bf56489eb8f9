/*
 * Base for outgoing packets, created with a device id. GetUrl runs the InvokeMethod hook on the
 * packet itself and then returns iUrl, so iUrl stays null unless a subclass's override sets it.
 */
using UnityEngine;

public abstract class BaseClientPacket : BasePacket
{
	protected string method;
	protected string iUrl;
	
	public string imei;
	
	public BaseClientPacket(string deviceID)
	{
		imei = deviceID;
	}

	protected virtual void InvokeMethod(params object[] a_params)
	{
		
	}
	
	public string GetUrl()
	{
		InvokeMethod(this);
		return iUrl;
	}
}
