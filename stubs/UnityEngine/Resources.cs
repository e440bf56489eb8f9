// Stand-in for UnityEngine.Resources (Unity engine): Load reads a TextAsset from a file name.* in
// EngineHost.ResourcesPath; any other asset (art, prefabs) is not there and comes back as a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> sLoaded = new Dictionary<(string, Type), Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			var key = (path, systemTypeInstance);
			if (sLoaded.TryGetValue(key, out Object loaded) && loaded)
			{
				return loaded;
			}
			loaded = Find(path, systemTypeInstance);
			sLoaded[key] = loaded;
			return loaded;
		}

		static Object Find(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = TextFile(path);
				if (file != null)
				{
					byte[] bytes = File.ReadAllBytes(file);
					return new TextAsset(File.ReadAllText(file)) { name = name, bytes = bytes };
				}
				if (type == typeof(TextAsset))
				{
					return null;
				}
			}
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				// A prefab that is not written: a blank placeholder asset, outside the scene.
				GameObject prefab = new GameObject(name);
				prefab.isPlaceholder = true;
				prefab.mAsset = true;
				return prefab;
			}
			Type concrete = Placeholders.Concrete(type);
			if (concrete == null || typeof(Component).IsAssignableFrom(concrete))
			{
				return null;
			}
			Object blank = (Object)Activator.CreateInstance(concrete, true);
			blank.name = name;
			return blank;
		}

		static string TextFile(string path)
		{
			string full = Path.Combine(EngineHost.ResourcesPath, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
			Array.Sort(files, StringComparer.Ordinal);
			return files.Length > 0 ? files[0] : null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true };
		}

		internal static void Clear()
		{
			sLoaded.Clear();
		}
	}
}
