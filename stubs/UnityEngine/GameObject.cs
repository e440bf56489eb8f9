// Stand-in for UnityEngine.GameObject (Unity engine): active state, components, Find, tags, and messages
// sent by method name; placeholder objects (isPlaceholder) add what the game asks them for.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal readonly Transform mTransform;
		internal bool mActiveSelf = true;
		// A prefab asset (Resources.Load): not in the scene, no life cycle; its clones are.
		internal bool mAsset;

		// Set on the blank objects the engine makes for scene content that is not written.
		public bool isPlaceholder;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			Engine.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		public Transform transform
		{
			get { return mTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public bool activeSelf
		{
			get { return mActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = mTransform; !(t is null); t = t.mParent)
				{
					if (!t.mGameObject.mActiveSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		// Unity 4's old flag: reads activeInHierarchy, writes SetActive.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value || mDestroyed)
			{
				return;
			}
			mActiveSelf = value;
			Engine.SyncTree(this);
		}

		internal bool IsAsset
		{
			get { return transform.root.mGameObject.mAsset; }
		}

		internal bool IsLive
		{
			get { return !mDestroyed && activeInHierarchy && !IsAsset; }
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType, true);
		}

		// On a placeholder a missing component is added: it stands for what the scene would hold.
		internal Component Get(Type type, bool forPlaceholder)
		{
			foreach (Component c in mComponents)
			{
				if (type.IsInstanceOfType(c) && !c.mDestroyed)
				{
					return c;
				}
			}
			if (forPlaceholder && isPlaceholder && !mDestroyed)
			{
				Type concrete = Placeholders.Concrete(type);
				return concrete == null ? null : AddComponent(concrete);
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)Get(typeof(T), true);
		}

		public Component GetComponent(Type type)
		{
			return Get(type, true);
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> result = new List<T>();
			foreach (Component c in mComponents)
			{
				if (c is T t && !c.mDestroyed)
				{
					result.Add(t);
				}
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return (T)GetComponentInChildren(typeof(T));
		}

		// Searches this object and its active children, depth first.
		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject go in mTransform.Tree(false))
			{
				Component c = go.Get(type, false);
				if (!(c is null))
				{
					return c;
				}
			}
			if (!isPlaceholder)
			{
				return null;
			}
			foreach (GameObject go in mTransform.Tree(true))
			{
				Component c = go.Get(type, false);
				if (!(c is null))
				{
					return c;
				}
			}
			return Get(type, true);
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> result = new List<T>();
			foreach (GameObject go in mTransform.Tree(includeInactive))
			{
				result.AddRange(go.GetComponents<T>());
			}
			return result.ToArray();
		}

		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = mTransform; !(t is null); t = t.mParent)
			{
				Component c = t.mGameObject.Get(typeof(T), false);
				if (!(c is null))
				{
					return (T)c;
				}
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, true, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, false, options);
		}

		public void BroadcastMessage(string methodName)
		{
			Messages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			Messages.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, parameter, true, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, null, false, options);
		}

		public void SendMessageUpwards(string methodName)
		{
			Messages.Upwards(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			Messages.Upwards(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			Messages.Upwards(this, methodName, value, true, options);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			Messages.Upwards(this, methodName, null, false, options);
		}

		// An active object by name, or by a path of names from a root ("a/b/c").
		public static GameObject Find(string name)
		{
			return Engine.Find(name);
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.tag == tag && go.activeInHierarchy)
				{
					result.Add(go);
				}
			}
			return result.ToArray();
		}

		// Unity 4 shortcut properties.
		public Animation animation { get { return (Animation)Get(typeof(Animation), true); } }
		public ParticleSystem particleSystem { get { return (ParticleSystem)Get(typeof(ParticleSystem), true); } }
		public Rigidbody rigidbody { get { return (Rigidbody)Get(typeof(Rigidbody), true); } }
		public Collider collider { get { return (Collider)Get(typeof(Collider), true); } }
		public Renderer renderer { get { return (Renderer)Get(typeof(Renderer), true); } }
		public Camera camera { get { return (Camera)Get(typeof(Camera), true); } }
		public Light light { get { return (Light)Get(typeof(Light), true); } }
		public AudioSource audio { get { return (AudioSource)Get(typeof(AudioSource), true); } }
	}
}
