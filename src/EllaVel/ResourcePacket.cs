/*
 * One bundle entry holding a version, a url and the asset names it contains, written and read
 * under the JSON keys "ver", "url" and "resName".
 */
using UnityEngine;
using LitJson;
namespace EllaVel
{
	public class ResourcePacket : AbsJsonObject
	{
		public int Ver;
		public string UrlName;
		public string[] ResName;

		public override string GetJsonBody()
		{
			string text = string.Empty;
			text = AbsJsonObject.AddAttr (text, "ver", this.Ver);
			text = AbsJsonObject.AddAttr (text, "url", this.UrlName);
			text = AbsJsonObject.AddArrayAttr (text, "resName", this.ResName);
			return AbsJsonObject.AddObjMark (text);
		}

		public override void ReadJson(JsonData aData)
		{
			base.ReadJson (aData);
			// A missing "ver" reads as -1.
			this.Ver = AbsJsonObject.ReadInt ("ver", aData, -1);
			this.UrlName = AbsJsonObject.ReadString ("url", aData, null);
			this.ResName = AbsJsonObject.ReadArray<string[]> ("resName", aData);
		}
	}
}
