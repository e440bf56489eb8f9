// Stand-in for UnityEngine.Renderer (Unity engine): the renderer's material slots; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		// A renderer in a scene has at least one material slot.
		private Material[] mMaterials = { new Material() };

		// As in Unity, reading gives a copy; a change takes effect when the array is assigned back.
		public Material[] materials
		{
			get { return (Material[])mMaterials.Clone(); }
			set { mMaterials = (Material[])value.Clone(); }
		}
	}
}
