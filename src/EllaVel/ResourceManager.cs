using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace EllaVel
{
	public class ResourceManager : MonoBehaviour
	{
		public const string mAppAndroidID = "YOUR_ANDROID_APP_KEY";
		public const string mAppIphoneID = "YOUR_IPHONE_APP_KEY";
		public const string mAppPCID = "YOUR_PC_APP_KEY";
		public const string mChannelID = "";
		private static ResourceManager ins = null;
		private static GameObject container = null;
		public static int mUid = 0;
		private Dictionary<string, ResourcePacket> LocalResVersion = new Dictionary<string, ResourcePacket> ();
		private Dictionary<string, ResourcePacket> ServerResVersion = null;
		private List<string> NeedDownFiles = null;
		public static string mMainVersion = "1";
		public static string mSideVersion = "0";
		private static string UpdateUrl = string.Empty;
		private bool NeedUpdateLocalVersionFile;
		private string NeedDownloadUrl = string.Empty;

		public static ResourceManager getInstance ()
		{
			if (!ResourceManager.ins) {
				ResourceManager.container = new GameObject ();
				ResourceManager.container.name = "ResourceManager";
				ResourceManager.ins = ResourceManager.container.AddComponent<ResourceManager> ();
			}
			return ResourceManager.ins;
		}

		private void Awake ()
		{
			string saved = PlayerPrefs.GetString ("Res", string.Empty);
			this.ParseVersionFile (saved, this.LocalResVersion);
			this.CheckUpdate ();
		}

		public GameObject LoadPrefab (string aFullPath)
		{
			string text = this.IsLocalCache (ResourceManager.GetFileName (aFullPath));
			if (string.IsNullOrEmpty (text)) {
				return Resources.Load (aFullPath) as GameObject;
			}
			return this.LoadCache (text, ResourceManager.GetFileName (aFullPath)) as GameObject;
		}

		public Texture2D LoadTexture (string aFullPath)
		{
			string text = this.IsLocalCache (ResourceManager.GetFileName (aFullPath));
			if (string.IsNullOrEmpty (text)) {
				return Resources.Load (aFullPath) as Texture2D;
			}
			return this.LoadCache (text, ResourceManager.GetFileName (aFullPath)) as Texture2D;
		}

		public TextAsset LoadText (string aFullPath)
		{
			string text = this.IsLocalCache (ResourceManager.GetFileName (aFullPath));
			if (string.IsNullOrEmpty (text)) {
				return Resources.Load (aFullPath) as TextAsset;
			}
			return this.LoadCache (text, ResourceManager.GetFileName (aFullPath)) as TextAsset;
		}

		private UnityEngine.Object LoadCache (string aResPacket, string aName)
		{
			if (string.IsNullOrEmpty (aResPacket) || string.IsNullOrEmpty (aName)) {
				return null;
			}
			ResourcePacket resourcePacket = null;
			this.LocalResVersion.TryGetValue (aResPacket, out resourcePacket);
			if (resourcePacket != null) {
				WWW www = WWW.LoadFromCacheOrDownload (resourcePacket.UrlName, resourcePacket.Ver);
				AssetBundle assetBundle = www.assetBundle;
				www.Dispose ();
				if (assetBundle != null) {
					UnityEngine.Object asset = assetBundle.Load (aName);
					assetBundle.Unload (false);
					return asset;
				}
				return null;
			}
			return null;
		}

		private string IsLocalCache (string aName)
		{
			if (string.IsNullOrEmpty (aName)) {
				return string.Empty;
			}
			foreach (KeyValuePair<string, ResourcePacket> current in this.LocalResVersion) {
				for (int i = 0; i < current.Value.ResName.Length; i++) {
					if (aName.Equals (current.Value.ResName [i])) {
						return current.Key;
					}
				}
			}
			return string.Empty;
		}

		public void CheckUpdate ()
		{
			NetworkSetting.mMainVersion = ResourceManager.mMainVersion;
			NetworkSetting.mSideVersion = ResourceManager.mSideVersion;
			NetworkSetting.mUid = ResourceManager.mUid;
			GameConnection.Connection ().InitConnection (GamePacketsFactory.CreateF (), ResourceManager.UpdateUrl);
			GameConnection.Connection ().DoRequest (base.gameObject, "UpdateComplete", "UpdateError", 1, new object[0]);
		}

		public void UpdateComplete (BaseServerPacket aBSP)
		{
			UpdateServerPacket updateServerPacket = (UpdateServerPacket)aBSP;
			this.ServerResVersion = new Dictionary<string, ResourcePacket> ();
			this.ParseVersionFile (updateServerPacket.tUpdateJD.ToJson (), this.ServerResVersion);
			this.NeedDownFiles = new List<string> ();
			this.CompareVersion ();
			this.DownLoadRes ();
		}

		public void UpdateError (int aError)
		{
		}

		private void DownLoadRes ()
		{
			if (this.NeedDownFiles.Count == 0) {
				this.UpdateLocalVersionFile ();
				return;
			}
			string file = this.NeedDownFiles [0];
			this.NeedDownFiles.RemoveAt (0);
			ResourcePacket resourcePacket = null;
			this.ServerResVersion.TryGetValue (file, out resourcePacket);
			if (resourcePacket != null) {
				base.StartCoroutine (this.DownLoad (file, resourcePacket.Ver, delegate(WWW w) {
					this.ReplaceLocalRes (file, w.bytes);
					this.DownLoadRes ();
				}));
			}
		}

		private void ReplaceLocalRes (string fileName, byte[] data)
		{
		}

		private void UpdateLocalVersionFile ()
		{
			if (this.NeedUpdateLocalVersionFile) {
				foreach (KeyValuePair<string, ResourcePacket> current in this.ServerResVersion) {
					ResourcePacket resourcePacket = null;
					this.LocalResVersion.TryGetValue (current.Value.UrlName, out resourcePacket);
					if (resourcePacket == null || resourcePacket.Ver != current.Value.Ver) {
						ResourcePacket resourcePacket2 = new ResourcePacket ();
						resourcePacket2.Ver = current.Value.Ver;
						resourcePacket2.UrlName = current.Value.UrlName;
						resourcePacket2.ResName = (string[])current.Value.ResName.Clone ();
						this.LocalResVersion [resourcePacket2.UrlName] = resourcePacket2;
					}
				}
				ResourcePacket[] array = new ResourcePacket[this.LocalResVersion.Count];
				int num = 0;
				foreach (KeyValuePair<string, ResourcePacket> current2 in this.LocalResVersion) {
					array [num] = current2.Value;
					num++;
				}
				string text = string.Empty;
				text = AbsJsonObject.AddArrayAttr (text, "res", array);
				if (!string.IsNullOrEmpty (ResourceManager.UpdateUrl)) {
					text = AbsJsonObject.AddAttr (text, "url", ResourceManager.UpdateUrl);
				}
				text = AbsJsonObject.AddObjMark (text);
				PlayerPrefs.SetString ("Res", text);
			}
		}

		private void CompareVersion ()
		{
			foreach (KeyValuePair<string, ResourcePacket> current in this.ServerResVersion) {
				string key = current.Key;
				int ver = current.Value.Ver;
				if (!this.LocalResVersion.ContainsKey (key)) {
					this.NeedDownFiles.Add (key);
				} else {
					ResourcePacket resourcePacket = null;
					this.LocalResVersion.TryGetValue (key, out resourcePacket);
					if (ver > resourcePacket.Ver) {
						this.NeedDownFiles.Add (key);
					}
				}
			}
			this.NeedUpdateLocalVersionFile = (this.NeedDownFiles.Count > 0);
		}

		private void ParseVersionFile (string content, Dictionary<string, ResourcePacket> dict)
		{
			if (content == null || content.Length == 0) {
				return;
			}
			LitJson.JsonData aData = LitJson.JsonMapper.ToObject (content);
			if (aData ["res"] != null) {
				for (int i = 0; i < aData["res"].Count; i++) {
					ResourcePacket resourcePacket = new ResourcePacket ();
					resourcePacket.ReadJson (aData ["res"] [i]);
					dict.Add (resourcePacket.UrlName, resourcePacket);
				}
			}
			if (aData.ContainsKey ("url") && aData ["url"] != null) {
				ResourceManager.UpdateUrl = AbsJsonObject.ReadString ("url", aData, null);
			}
			if (aData.ContainsKey ("mMV") && aData ["mMV"] != null) {
				ResourceManager.mMainVersion = AbsJsonObject.ReadString ("mMV", aData, null);
			}
			if (aData.ContainsKey ("mSV") && aData ["mSV"] != null) {
				ResourceManager.mSideVersion = AbsJsonObject.ReadString ("mSV", aData, null);
			}
			if (aData.ContainsKey ("download") && aData ["download"] != null) {
				this.NeedDownloadUrl = AbsJsonObject.ReadString ("download", aData, null);
			}
		}

		private IEnumerator DownLoad(string url, int ver, ResourceManager.HandleFinishDownload finishFun)
		{
			WWW www = WWW.LoadFromCacheOrDownload (url, ver);
			yield return www;
			if (finishFun != null) {
				 finishFun (www);
			}
			www.Dispose ();
			yield break;
		}

		public static string GetFileName (string aFull)
		{
			if (aFull != null && aFull.Length > 0) {
				string[] array = aFull.Split (new char[]{ '/' });
				if (array.Length > 0) {
					return array [array.Length - 1];
				}
				return string.Empty;
			} else {
				return string.Empty;
			}
		}

		public static string GetFex (string aFull)
		{
			if (aFull != null && aFull.Length > 0) {
				return aFull.Substring (aFull.LastIndexOf ('.') + 1);
			}
			return string.Empty;
		}

		public static string GetPath (string aFull)
		{
			return aFull;
		}

		public delegate void HandleFinishDownload (WWW www);
}
}
