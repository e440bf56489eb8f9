// Stand-in for UnityEngine.SleepTimeout (Unity 4 engine): the int constants for Screen.sleepTimeout.
namespace UnityEngine
{
	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
