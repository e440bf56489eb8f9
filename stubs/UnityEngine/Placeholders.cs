// Part of the Unity engine stand-in (no public API): blank placeholder objects for the scene content that is
// not written. When one of the game's own components is added, its null public fields of type GameObject,
// Transform, a component type, an art type, or an array of those are filled (see EngineHost for the hooks).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		// The length arrays get: above the highest index src/ reads on such an array (iPathMorePrbs up to 16).
		const int ArrayLength = 20;
		const int MaxDepth = 12;

		internal static readonly Dictionary<(string, string), Func<Component, object>> sObjects = new Dictionary<(string, string), Func<Component, object>>();
		internal static readonly Dictionary<(string, string), bool> sInactive = new Dictionary<(string, string), bool>();
		static readonly List<Type> sFilling = new List<Type>();

		internal static bool IsGameType(Type type)
		{
			return type.Assembly != typeof(Object).Assembly;
		}

		// Fills the null public fields of one of the game's components.
		internal static void Fill(Component c)
		{
			Type type = c.GetType();
			if (!IsGameType(type) || sFilling.Count >= MaxDepth)
			{
				return;
			}
			sFilling.Add(type);
			try
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if (!IsGameType(field.DeclaringType) || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
					{
						continue;
					}
					Func<Component, object> make = Lookup(sObjects, type, field);
					if (make != null)
					{
						field.SetValue(c, ConvertTo(make(c), field.FieldType));
					}
					else if (field.GetValue(c) is null)
					{
						object value = Make(field.FieldType, field.Name, c);
						if (value != null)
						{
							field.SetValue(c, value);
							if (Lookup(sInactive, type, field))
							{
								Deactivate(value);
							}
						}
					}
				}
			}
			finally
			{
				sFilling.RemoveAt(sFilling.Count - 1);
			}
		}

		static T Lookup<T>(Dictionary<(string, string), T> hooks, Type type, FieldInfo field)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (hooks.TryGetValue((t.Name, field.Name), out T value))
				{
					return value;
				}
			}
			return default(T);
		}

		static object Make(Type type, string name, Component owner)
		{
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				if (!Fillable(element))
				{
					return null;
				}
				Array array = Array.CreateInstance(element, ArrayLength);
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(MakeOne(element, name + "[" + i + "]", owner, true), i);
				}
				return array;
			}
			return Fillable(type) ? MakeOne(type, name, owner, false) : null;
		}

		static bool Fillable(Type type)
		{
			return typeof(Object).IsAssignableFrom(type);
		}

		static object MakeOne(Type type, string name, Component owner, bool ownObject)
		{
			if (type == typeof(GameObject))
			{
				return NewChild(name, owner.mGameObject);
			}
			if (type == typeof(Transform))
			{
				return NewChild(name, owner.mGameObject).mTransform;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				// One of the game's own classes: the scene's object of that class, if there is one.
				if (IsGameType(type) && !ownObject)
				{
					Object[] found = Engine.FindObjects(type, true, true);
					if (found.Length > 0)
					{
						return found[0];
					}
				}
				Type concrete = Concrete(type);
				if (concrete == null || (IsGameType(concrete) && sFilling.Contains(concrete)))
				{
					return null;
				}
				return NewChild(name, owner.mGameObject).AddComponent(concrete);
			}
			Type art = Concrete(type);
			if (art == null)
			{
				return null;
			}
			Object blank = (Object)Activator.CreateInstance(art, true);
			blank.name = name;
			return blank;
		}

		// A panel the scene keeps hidden until the code shows it.
		static void Deactivate(object value)
		{
			foreach (object one in value is Array array ? (IEnumerable<object>)array.Cast<object>() : new[] { value })
			{
				GameObject go = one is Component c ? c.mGameObject : one as GameObject;
				if (go != null)
				{
					go.SetActive(false);
				}
			}
		}

		// A blank placeholder object under parent.
		internal static GameObject NewChild(string name, GameObject parent)
		{
			GameObject go = new GameObject(name);
			go.isPlaceholder = true;
			go.mTransform.SetParent(parent.mTransform, false);
			return go;
		}

		// The type itself, or for an abstract type its first concrete subclass (by name) in its assembly.
		internal static Type Concrete(Type type)
		{
			if (!type.IsAbstract && !type.IsInterface)
			{
				return type;
			}
			return type.Assembly.GetTypes()
				.Where(t => type.IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				.OrderBy(t => t.Name, StringComparer.Ordinal)
				.FirstOrDefault();
		}

		// The object a host hook gives, made to fit the field (a GameObject for a Transform or component field).
		static object ConvertTo(object value, Type type)
		{
			if (value is GameObject go && type != typeof(GameObject) && typeof(Component).IsAssignableFrom(type))
			{
				return go.Get(type, true);
			}
			if (value is Component c && type == typeof(GameObject))
			{
				return c.mGameObject;
			}
			return value;
		}
	}
}
