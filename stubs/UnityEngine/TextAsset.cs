// Stand-in for UnityEngine.TextAsset (Unity engine): a text file loaded by Resources.Load.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; internal set; } = string.Empty;

		public byte[] bytes { get; internal set; } = new byte[0];
	}
}
