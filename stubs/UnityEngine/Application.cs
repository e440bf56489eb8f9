// Stand-in for UnityEngine.Application (Unity engine): scene loads through EngineHost, the Android platform,
// a data folder, and Quit (which the host sees in EngineHost.QuitRequested).
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// The scene is loaded at the end of the current frame.
		public static void LoadLevel(string name)
		{
			EngineHost.LoadLater(name, null);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation operation = new AsyncOperation();
			EngineHost.LoadLater(levelName, operation);
			return operation;
		}

		public static void Quit()
		{
			EngineHost.QuitRequested = true;
		}
	}
}
