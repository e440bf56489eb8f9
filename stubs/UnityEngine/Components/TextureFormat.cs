// Stand-in for UnityEngine.TextureFormat (Unity engine): the pixel format the code asks for.
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3
	}
}
