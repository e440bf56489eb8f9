/*
 * Base for reply packets; each subclass reports its own opCode through GetOpcode.
 */
using UnityEngine;

public abstract class BaseServerPacket : BasePacket
{
	public abstract int GetOpcode();
	protected BaseServerPacket(){}
}
