// Stand-in for the engine's Android bridge: each Java class name reaches the C# class AndroidPlugins.<last segment>.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		Type type;
		object instance;

		internal AndroidJavaObject(Type type, object instance)
		{
			this.type = type;
			this.instance = instance;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Result<T>(Invoke(instance, methodName, args));
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(instance, methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Result<T>(Invoke(null, methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(null, methodName, args);
		}

		/// <summary>
		/// Empty, so nothing is released, whereas Unity's Dispose frees the Java reference.
		/// </summary>
		public void Dispose()
		{
		}

		object Invoke(object target, string methodName, object[] args)
		{
			// Picks the public method by name alone, so argument types play no part, unlike
			// Unity's lookup by Java signature.
			MethodInfo method = type.GetMethod(methodName, (target == null ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.Public);
			if (method == null)
				throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
			return method.Invoke(target, args);
		}

		static T Result<T>(object result)
		{
			if (typeof(T) == typeof(AndroidJavaObject) && result != null)
				return (T)(object)new AndroidJavaObject(result.GetType(), result);
			return (T)result;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(FindClass(className), null)
		{
		}

		static Type FindClass(string className)
		{
			Type type = Engine.FindType("AndroidPlugins." + className.Substring(className.LastIndexOf('.') + 1));
			if (type == null)
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			return type;
		}
	}

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread()
		{
			return 0;
		}
	}
}
