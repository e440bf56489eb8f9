// Stand-in for UnityEngine.SkinnedMeshRenderer (Unity engine): a renderer with the root bone of its
// skeleton.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		private Transform mRootBone;

		// A placeholder renderer stands for scene art, whose skeleton has a root bone under a parent:
		// it gets a placeholder bone below its own object.
		public Transform rootBone
		{
			get
			{
				if (mRootBone == null && gameObject.isPlaceholder)
				{
					mRootBone = EngineHost.NewPlaceholder("rootBone", this).transform;
				}
				return mRootBone;
			}
			set { mRootBone = value; }
		}
	}
}
