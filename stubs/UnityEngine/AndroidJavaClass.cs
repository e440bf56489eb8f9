// Stand-in for UnityEngine.AndroidJavaClass (Unity engine): a Java class by name, for its static members
// (new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, null)
		{
		}
	}
}
