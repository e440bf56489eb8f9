// Stand-in for UnityEngine.Component (Unity engine): a part of a GameObject; reaches its object, transform,
// sibling components and messages.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;
		// Life-cycle state kept by the engine.
		internal bool mAwoken;
		internal bool mOn;
		internal bool mStarted;
		internal int mOrder;

		public GameObject gameObject
		{
			get { return mGameObject; }
		}

		public Transform transform
		{
			get { return mGameObject?.mTransform; }
		}

		public override string name
		{
			get { return mGameObject?.name; }
			set { mGameObject.name = value; }
		}

		/// <summary>
		/// Read-only in this stub, unlike Unity, where setting a component's tag sets its object's
		/// tag.
		/// </summary>
		public string tag
		{
			get { return mGameObject.tag; }
		}

		public T GetComponent<T>() where T : Component
		{
			return mGameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return mGameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return mGameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return mGameObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return mGameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			mGameObject.SendMessage(methodName, options);
		}

		// Unity 4 shortcut properties.
		public Animation animation { get { return mGameObject.animation; } }
		public ParticleSystem particleSystem { get { return mGameObject.particleSystem; } }
		public Rigidbody rigidbody { get { return mGameObject.rigidbody; } }
		public Collider collider { get { return mGameObject.collider; } }
	}
}
