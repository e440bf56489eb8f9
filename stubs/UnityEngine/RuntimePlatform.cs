// Stand-in for UnityEngine.RuntimePlatform (Unity engine): the platform id, with Unity's value.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11
	}
}
