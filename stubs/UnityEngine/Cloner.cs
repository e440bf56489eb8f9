// Part of the Unity engine stand-in (no public API): Instantiate. A GameObject is copied with its children and
// components; field values are copied as Unity serializes them, and references into the copied hierarchy are
// pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!Object.IsAlive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			if (original is Component component)
			{
				GameObject copy = CloneObject(component.mGameObject, position, rotation);
				return copy.mComponents[component.mGameObject.mComponents.IndexOf(component)];
			}
			if (original is GameObject go)
			{
				return CloneObject(go, position, rotation);
			}
			Object asset = original.CloneAsset();
			asset.name = original.name + "(Clone)";
			return asset;
		}

		static GameObject CloneObject(GameObject original, Vector3? position, Quaternion? rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			Engine.sSuspended++;
			try
			{
				root = CopyTree(original, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component from && !(from is Transform))
					{
						CopyFields(from, (Component)pair.Value, map);
					}
				}
			}
			finally
			{
				Engine.sSuspended--;
			}
			root.name = original.name + "(Clone)";
			if (position.HasValue)
			{
				root.mTransform.position = position.Value;
				root.mTransform.rotation = rotation.Value;
			}
			else
			{
				root.mTransform.position = original.mTransform.position;
				root.mTransform.rotation = original.mTransform.rotation;
			}
			Engine.SyncTree(root);
			return root;
		}

		static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject to = new GameObject(from.name);
			map[from] = to;
			map[from.mTransform] = to.mTransform;
			to.tag = from.tag;
			to.layer = from.layer;
			to.isPlaceholder = from.isPlaceholder;
			to.mActiveSelf = from.mActiveSelf;
			if (!(parent is null))
			{
				to.mTransform.SetParent(parent, false);
			}
			to.mTransform.localPosition = from.mTransform.localPosition;
			to.mTransform.localRotation = from.mTransform.localRotation;
			to.mTransform.localScale = from.mTransform.localScale;
			foreach (Component c in from.mComponents)
			{
				if (!(c is Transform) && !c.mDestroyed)
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					Engine.Attach(to, copy);
					if (c is Behaviour b)
					{
						((Behaviour)copy).mEnabled = b.mEnabled;
					}
					map[c] = copy;
				}
			}
			foreach (Transform child in from.mTransform.mChildren.ToArray())
			{
				if (!child.mDestroyed)
				{
					CopyTree(child.mGameObject, to.mTransform, map);
				}
			}
			return to;
		}

		// The game's scripts: public fields (Unity's serialized ones); the stand-ins' components: all their
		// fields, as their state stands for what Unity keeps in the engine. Engine base classes keep their own.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool gameType = Placeholders.IsGameType(t);
				foreach (FieldInfo field in t.GetFields(Fields))
				{
					// For the game's scripts only public fields are copied, so a private field
					// marked SerializeField keeps its default in the copy, unlike Unity, which
					// copies it.
					if ((gameType && (!field.IsPublic || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(IDictionary).IsAssignableFrom(field.FieldType)))
						|| field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						continue;
					}
					field.SetValue(to, Remap(field.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object copy) ? copy : o;
			}
			if (value is Array array && array.Rank == 1)
			{
				Array result = (Array)array.Clone();
				if (!array.GetType().GetElementType().IsValueType)
				{
					for (int i = 0; i < result.Length; i++)
					{
						result.SetValue(Remap(array.GetValue(i), map), i);
					}
				}
				return result;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList result = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					result.Add(Remap(item, map));
				}
				return result;
			}
			// Any other reference, such as an instance of a serializable class, is passed on
			// unchanged, so original and copy share one object, unlike Unity, which gives the copy
			// its own instance.
			return value;
		}
	}
}
