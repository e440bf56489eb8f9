// Stand-in for UnityEngine.Light (Unity engine): the light's type; nothing is lit.
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
	}
}
