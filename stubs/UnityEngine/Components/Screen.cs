// Stand-in for UnityEngine.Screen (Unity engine): the screen size in pixels (800 x 480 unless the host
// sets another) and the sleep setting.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 480;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
