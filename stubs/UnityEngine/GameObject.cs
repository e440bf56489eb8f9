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

		// Searches this object and its active children, depth first.
		public T GetComponentInChildren<T>() where T : Component
		{
			Type type = typeof(T);
			foreach (GameObject go in mTransform.Tree(false))
			{
				Component c = go.Get(type, false);
				if (!(c is null))
				{
					return (T)c;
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
					return (T)c;
				}
			}
			return (T)Get(type, true);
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

		// An active object by name, or by a path of names from a root ("a/b/c").
		public static GameObject Find(string name)
		{
			return Engine.Find(name);
		}

		// Unity 4 shortcut properties.
		public Animation animation { get { return (Animation)Get(typeof(Animation), true); } }
		public ParticleSystem particleSystem { get { return (ParticleSystem)Get(typeof(ParticleSystem), true); } }
		public Rigidbody rigidbody { get { return (Rigidbody)Get(typeof(Rigidbody), true); } }
		public Collider collider { get { return (Collider)Get(typeof(Collider), true); } }
	}
}
