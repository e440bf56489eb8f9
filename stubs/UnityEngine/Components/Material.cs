// Stand-in for UnityEngine.Material (Unity engine): art; a blank material, no shader.
namespace UnityEngine
{
	public class Material : Object
	{
	}
}
