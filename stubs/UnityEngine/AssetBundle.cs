// Stand-in for UnityEngine.AssetBundle (Unity engine): a downloaded bundle of named assets (WWW.assetBundle).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, Object> mAssets = new Dictionary<string, Object>();

		public AssetBundle()
		{
		}

		// The bundle's asset of that name, or null when it holds none.
		public Object Load(string name)
		{
			Object asset;
			return mAssets.TryGetValue(name, out asset) ? asset : null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			mAssets.Clear();
		}
	}
}
