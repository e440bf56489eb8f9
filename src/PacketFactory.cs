using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class PacketFactory
{
	public delegate BaseServerPacket PackegeCreateFunc(JsonData json);
	private Dictionary<int, PackegeCreateFunc> packetHandler;
	
	public PacketFactory()
	{
		packetHandler = new Dictionary<int, PackegeCreateFunc>();
	}
	
	public void AddHandler(int opCode,PackegeCreateFunc packge_func)
	{
		packetHandler.Add(opCode, packge_func);
	}
	
	/// <summary>
	/// Returns -1 with the error packets, 0 with the result packets, and -2 with null when the
	/// reply has neither key.
	/// </summary>
	public int GetPackets(string jStr,out ArrayList result)
	{
		JsonData json = JsonMapper.ToObject(jStr);
		if (json["error"] != null)
		{
			result = GetPacket(json["error"], null);
			return -1;
		}
		else if (json["result"] != null)
		{
			result = GetPacket(json["result"], null);
			return 0;
		}
		
		result = null;
		return -2;
	}
	
	/// <summary>
	/// Returns 0 when a packet was built, -2 when no handler is registered for 241, and -1 when the
	/// reply has no "id".
	/// </summary>
	public int GetExIDPacket(string jStr,out JsonprcExIdResponsePackets ex_id_packge)
	{
		JsonData json = JsonMapper.ToObject(jStr);
		ex_id_packge = null;
		if (json["id"]!=null)
		{
			PackegeCreateFunc func;
			JsonData idJd = json["id"];
			// An array id holds the id object as its first element; an empty array is passed on
			// unchanged.
			if (idJd.IsArray && idJd.Count > 0)
			{
				idJd = idJd[0];
			}
			if (packetHandler.TryGetValue(JsonprcExIdResponsePackets.GetStaticID(),out func))
			{
				ex_id_packge = func(idJd) as JsonprcExIdResponsePackets;
				return 0;
			}
			return -2;
		}
		return -1;
	}
	
	/// <summary>
	/// Returns -1 on an error reply, -3 when no handler is registered for packetId, and -2 when
	/// neither key is present.
	/// </summary>
	public int GetPacket(string jStr,out BaseServerPacket result,int packetId)
	{
		JsonData json = JsonMapper.ToObject(jStr);
		if (json["error"] != null)
		{
			result = null;
			return -1;
		}
		else if (json["result"] != null)
		{
			PackegeCreateFunc func;
			
			JsonData resultJd = json["result"];
			// Only the first element of an array result is turned into a packet.
			if (resultJd.IsArray && resultJd.Count > 0)
			{
				resultJd = resultJd[0];
			}
			if (packetHandler.TryGetValue(packetId,out func))
			{
				result = func(resultJd);
			}
			else
			{
				result = null;
				return -3;
			}

			return 0;
		}
		
		result = null;
		return -2;
	}
	
	
	public int GetErrorPacketID(string jStr)
	{
		JsonData json = JsonMapper.ToObject(jStr);
		if (json["error"] != null)
		{
			JsonData error = json["error"];
			// Expects "errorId" to hold an integer; int.Parse throws on anything else.
			int pkg_id = int.Parse(error["errorId"].ToString());
			return pkg_id;
		}
		return 0;
	}
	
	public JsonData GetErrorPacket(string jStr)
	{
		JsonData json = JsonMapper.ToObject(jStr);
		if (json["error"] != null)
		{
			JsonData error = json["error"];
			return error;
		}
		throw new System.Exception("no error found");
	}
	
	public string GetErrorMessage(string jStr)
	{
		JsonData json = JsonMapper.ToObject(jStr);
		if (json["error"] != null)
		{
			JsonData error = json["error"];
			if (error["message"] != null)
			{
				return error["message"].ToString();
			}
			throw new System.Exception("no error message found");
		}
		throw new System.Exception("no error found");
	}
	
	/// <summary>
	/// Walks nested arrays and skips objects whose opCode has no handler. Yields null instead of an
	/// empty list.
	/// </summary>
	private ArrayList GetPacket(JsonData json,ArrayList resultArray)
	{
		ArrayList ret = resultArray;
		if (ret == null)
		{
			ret = new ArrayList();
		}
		if (json.IsArray)
		{
			foreach (JsonData child_json in json)
			{
				ret = GetPacket(child_json,ret);
			}
		}
		else
		{
			// Every non-array entry must carry "opCode"; a missing one throws.
			int id = int.Parse(json["opCode"].ToString());
			PackegeCreateFunc func;
			if (packetHandler.TryGetValue(id,out func))
			{
				object result = func(json);
				ret.Add(result);
			}
		}
		if (ret.Count > 0)
		{
			return ret;
		}
		return null;
	}
}
