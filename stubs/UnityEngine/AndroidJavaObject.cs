// Stand-in for UnityEngine.AndroidJavaObject (Unity engine): a Java object reached through JNI. Here the Java
// side is the C# stand-in whose full name is the Java class name (stubs/Android: com.unity3d.player.*);
// Call/Call<T> invoke its instance method of that name, CallStatic/GetStatic its class's static members, with
// the arguments as passed. A method the class lacks throws, as JNI's NoSuchMethodError does. A class with no
// stand-in has its calls logged and otherwise ignored.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string mClassName;
		readonly Type mClass;
		readonly object mInstance;

		internal AndroidJavaObject(string className, object instance)
		{
			mClassName = className;
			mInstance = instance;
			mClass = instance != null ? instance.GetType() : typeof(AndroidJavaObject).Assembly.GetType(className);
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, false, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Wrap<ReturnType>(Invoke(methodName, false, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(methodName, true, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Wrap<ReturnType>(Invoke(methodName, true, args));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (mClass == null)
			{
				Debug.Log("AndroidJavaObject: no stand-in for " + mClassName + "; GetStatic " + fieldName + " ignored");
				return default(FieldType);
			}
			FieldInfo field = mClass.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (field == null)
			{
				throw new MissingFieldException("java.lang.NoSuchFieldError: " + mClassName + "." + fieldName);
			}
			return Wrap<FieldType>(field.GetValue(null));
		}

		public void Dispose()
		{
		}

		object Invoke(string methodName, bool isStatic, object[] args)
		{
			if (args == null)
			{
				args = new object[0];
			}
			if (mClass == null)
			{
				Debug.Log("AndroidJavaObject: no stand-in for " + mClassName + "; " + methodName + " ignored");
				return null;
			}
			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			foreach (MethodInfo method in mClass.GetMethods(flags))
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (method.Name != methodName || parameters.Length != args.Length)
				{
					continue;
				}
				object[] values = new object[args.Length];
				for (int i = 0; i < args.Length; i++)
				{
					Type type = parameters[i].ParameterType;
					values[i] = args[i] == null || type.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], type);
				}
				try
				{
					return method.Invoke(isStatic ? null : mInstance, values);
				}
				catch (TargetInvocationException e)
				{
					throw e.InnerException ?? e;
				}
			}
			throw new MissingMethodException("java.lang.NoSuchMethodError: " + mClassName + "." + methodName + " with " + args.Length + " arguments");
		}

		static T Wrap<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject) && value != null && !(value is AndroidJavaObject))
			{
				value = new AndroidJavaObject(value.GetType().FullName, value);
			}
			return value == null ? default(T) : (T)value;
		}
	}
}
