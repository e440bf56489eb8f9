// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled; OnEnable/OnDisable follow.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled != value)
				{
					mEnabled = value;
					Engine.Sync(this);
				}
			}
		}
	}
}
