// Stand-in for UnityEngine.Texture (Unity engine): art; the base of textures, with its size.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
}
