// Stand-in for UnityEngine.AssetBundle (Unity engine): a downloaded bundle of named assets. There are no
// bundles here: WWW.assetBundle is null, so none is ever made.
namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		AssetBundle()
		{
		}

		public Object Load(string name)
		{
			return null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
