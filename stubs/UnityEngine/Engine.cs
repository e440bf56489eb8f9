// Part of the Unity engine stand-in (no public API): the object registry, the life cycle (Awake, OnEnable,
// Start, OnDisable, OnDestroy) and destruction; EngineHost drives its frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Engine
	{
		static readonly List<GameObject> sObjects = new List<GameObject>();
		static readonly List<Component> sComponents = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> sDestroyLater = new List<KeyValuePair<Object, float>>();
		static int sNextOrder;
		// While above zero (Instantiate is building a copy) the life cycle waits.
		internal static int sSuspended;
		// While the host builds a scene: its components, to be filled and woken once the whole scene stands.
		static List<Component> sBuilding;

		internal static void Register(GameObject go)
		{
			sObjects.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in sObjects.ToArray())
			{
				if (!go.mDestroyed && !go.IsAsset)
				{
					yield return go;
				}
			}
		}

		internal static Component AddComponent(GameObject go, Type type, bool fill)
		{
			if (go.mDestroyed)
			{
				throw new InvalidOperationException("AddComponent on a destroyed GameObject " + go.name);
			}
			if (type == typeof(Transform))
			{
				return go.mTransform;
			}
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent: cannot add " + type.Name);
				return null;
			}
			foreach (Type required in RequiredTypes(type))
			{
				if (go.Get(required, false) is null)
				{
					AddComponent(go, Placeholders.Concrete(required) ?? required, fill);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (fill && sBuilding != null)
			{
				sBuilding.Add(c);
			}
			else if (fill)
			{
				Placeholders.Fill(c);
			}
			Sync(c);
			return c;
		}

		// The types named by a class's [RequireComponent(typeof(...))] attributes.
		static IEnumerable<Type> RequiredTypes(Type type)
		{
			foreach (RequireComponent a in type.GetCustomAttributes(typeof(RequireComponent), false))
			{
				yield return a.m_Type0;
			}
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.mGameObject = go;
			c.mOrder = ++sNextOrder;
			go.mComponents.Add(c);
			sComponents.Add(c);
		}

		// Runs the host's scene builder; then, as Unity does after loading a scene, fills the placeholders and
		// wakes every new object (Awake, OnEnable), so each finds the others already there.
		internal static void BuildScene(Action build)
		{
			List<Component> added = new List<Component>();
			sBuilding = added;
			sSuspended++;
			try
			{
				build();
			}
			finally
			{
				sSuspended--;
				sBuilding = null;
			}
			foreach (Component c in added)
			{
				if (!c.mDestroyed)
				{
					Placeholders.Fill(c);
				}
			}
			foreach (GameObject go in SceneObjects())
			{
				if (go.mTransform.mParent is null)
				{
					SyncTree(go);
				}
			}
		}

		// Brings one component's life cycle up to date with its object's active state and its enabled flag.
		internal static void Sync(Component c)
		{
			if (sSuspended > 0 || c.mDestroyed)
			{
				return;
			}
			GameObject go = c.mGameObject;
			if (go.IsLive && !c.mAwoken)
			{
				c.mAwoken = true;
				Call(c, "Awake");
			}
			bool on = !c.mDestroyed && go.IsLive && (!(c is Behaviour b) || b.mEnabled);
			if (on && !c.mOn)
			{
				c.mOn = true;
				Call(c, "OnEnable");
			}
			else if (!on && c.mOn)
			{
				c.mOn = false;
				Call(c, "OnDisable");
			}
			if (!go.IsLive && c is MonoBehaviour mb)
			{
				// A deactivated object's coroutines stop, as in Unity.
				mb.StopAllCoroutines();
			}
		}

		internal static void SyncTree(GameObject root)
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in root.mTransform.Tree(true))
			{
				list.AddRange(go.mComponents);
			}
			foreach (Component c in list)
			{
				Sync(c);
			}
		}

		internal static void Call(Component c, string method)
		{
			System.Reflection.MethodInfo m = Messages.Find(c.GetType(), method, 0);
			if (m != null)
			{
				Messages.Invoke(c, m, null);
			}
		}

		// Runs one life-cycle method on every component that is on (enabled and active).
		internal static void RunPhase(string method)
		{
			foreach (Component c in sComponents.ToArray())
			{
				if (c.mOn && c.mStarted && !c.mDestroyed)
				{
					Call(c, method);
				}
			}
		}

		// Start, once, before a component's first Update.
		internal static void RunStarts()
		{
			foreach (Component c in sComponents.ToArray())
			{
				if (c.mOn && !c.mStarted && !c.mDestroyed)
				{
					c.mStarted = true;
					Call(c, "Start");
				}
			}
		}

		internal static void DestroyLater(Object obj, float delay)
		{
			sDestroyLater.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> pair in sDestroyLater.ToArray())
			{
				if (pair.Value <= Time.time)
				{
					sDestroyLater.Remove(pair);
					if (Object.IsAlive(pair.Key))
					{
						DestroyNow(pair.Key);
					}
				}
			}
			sObjects.RemoveAll(go => go.mDestroyed);
			sComponents.RemoveAll(c => c.mDestroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				DestroyObject(go);
			}
			else if (obj is Transform t)
			{
				Debug.LogWarning("Destroying the transform of " + t.name + " is not allowed");
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.mGameObject.mComponents.Remove(c);
			}
			else
			{
				obj.mDestroyed = true;
			}
		}

		static void DestroyObject(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>(root.mTransform.Tree(true));
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.mComponents.ToArray())
				{
					if (c.mOn)
					{
						c.mOn = false;
						Call(c, "OnDisable");
					}
				}
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.mComponents.ToArray())
				{
					DestroyComponent(c);
				}
				go.mDestroyed = true;
			}
			root.mTransform.mParent?.mChildren.Remove(root.mTransform);
		}

		static void DestroyComponent(Component c)
		{
			if (c.mDestroyed)
			{
				return;
			}
			if (c.mOn)
			{
				c.mOn = false;
				Call(c, "OnDisable");
			}
			if (c.mAwoken)
			{
				Call(c, "OnDestroy");
			}
			c.mDestroyed = true;
			if (c is MonoBehaviour mb)
			{
				Coroutines.Stop(mb);
			}
		}

		// Scene objects (and with includeAssets also prefab assets), first found first; active ones only
		// unless includeInactive.
		internal static Object[] FindObjects(Type type, bool includeInactive, bool firstOnly)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in SceneObjects())
			{
				if (!includeInactive && !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					result.Add(go);
				}
				foreach (Component c in go.mComponents)
				{
					if (type.IsInstanceOfType(c) && !c.mDestroyed)
					{
						result.Add(c);
					}
				}
				if (firstOnly && result.Count > 0)
				{
					break;
				}
			}
			return result.ToArray();
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in SceneObjects())
				{
					if (go.mTransform.mParent is null && go.name == parts[0] && go.activeInHierarchy)
					{
						Transform t = parts.Length > 1 ? go.mTransform.Find(parts[1]) : go.mTransform;
						if (!(t is null) && t.mGameObject.activeInHierarchy)
						{
							return t.mGameObject;
						}
					}
				}
				return null;
			}
			foreach (GameObject go in SceneObjects())
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		// Destroys every scene object now (a scene change); with assets as well, everything (a reset).
		internal static void DestroyAll(bool includeAssets)
		{
			foreach (GameObject go in sObjects.ToArray())
			{
				if (!go.mDestroyed && go.mTransform.mParent is null && (includeAssets || !go.mAsset))
				{
					DestroyObject(go);
				}
			}
			sDestroyLater.RemoveAll(pair => !Object.IsAlive(pair.Key));
			sObjects.RemoveAll(go => go.mDestroyed);
			sComponents.RemoveAll(c => c.mDestroyed);
			if (includeAssets)
			{
				sDestroyLater.Clear();
			}
		}
	}
}
