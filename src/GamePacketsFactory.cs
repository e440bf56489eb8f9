/*
 * Builds the PacketFactory that is handed to GameConnection.InitConnection, registering creators
 * for the session packet and the update packet under their static opCodes.
 */
using UnityEngine;

public class GamePacketsFactory
{
	public static PacketFactory CreateF()
	{
		PacketFactory factory = new PacketFactory();
		
		factory.AddHandler(JsonprcExIdResponsePackets.GetStaticID(),JsonprcExIdResponsePackets.CreateMe);

		factory.AddHandler(UpdateServerPacket.GetStaticID(),UpdateServerPacket.CreateMe);
		
		return factory;
	}
}
