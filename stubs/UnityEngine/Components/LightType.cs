// Stand-in for UnityEngine.LightType (Unity engine): the kinds of light the code switches between.
namespace UnityEngine
{
	public enum LightType
	{
		Spot = 0,
		Directional = 1,
		Point = 2
	}
}
