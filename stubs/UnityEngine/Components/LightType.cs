// Stand-in for UnityEngine.LightType (Unity engine): the kinds of light the code switches between.
namespace UnityEngine
{
	public enum LightType
	{
		Directional = 1,
		Point = 2
	}
}
