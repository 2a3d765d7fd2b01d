// Stands in for Unity's AndroidJavaClass / AndroidJavaObject: a Java class name is the full name of a C# stand-in
// class (a plug-in stand-in such as net.jalsato.asdk.unity.AuthorizerPlugin); its methods are called by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly Type m_type;
		readonly object m_instance;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_type = Resolve(className);
			if (!(this is AndroidJavaClass)) m_instance = Activator.CreateInstance(m_type, Unwrap(args));
		}
		internal AndroidJavaObject(object instance) { m_instance = instance; m_type = instance.GetType(); }

		static Type Resolve(string className)
		{
			Type t = Player.FindType(className);
			if (t == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			return t;
		}

		static object[] Unwrap(object[] args)
		{
			return (args ?? new object[0]).Select(a => a is AndroidJavaObject j ? (j.m_instance ?? (object)j) : a).ToArray();
		}

		object Dispatch(bool isStatic, string methodName, object[] args)
		{
			object[] plain = Unwrap(args);
			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			// Takes the first public method with that name and argument count, where Unity matches
			// the Java signature built from the argument types.
			MethodInfo m = m_type.GetMethods(flags).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == plain.Length);
			if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + m_type.FullName + "." + methodName);
			ParameterInfo[] ps = m.GetParameters();
			for (int i = 0; i < plain.Length; i++)
				if (plain[i] != null && !ps[i].ParameterType.IsInstanceOfType(plain[i])) plain[i] = Convert.ChangeType(plain[i], ps[i].ParameterType);
			// A plug-in's exception comes out as its own C# type here, where Unity wraps a Java
			// exception in AndroidJavaException.
			try { return m.Invoke(isStatic ? null : m_instance, plain); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		static T Wrap<T>(object ret)
		{
			if (ret == null) return default(T);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(ret);
			return (T)Convert.ChangeType(ret, typeof(T));
		}

		public void Call(string methodName, params object[] args) { Dispatch(false, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Dispatch(false, methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Dispatch(true, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Dispatch(true, methodName, args)); }
		public T Get<T>(string fieldName) { return Wrap<T>(m_type.GetField(fieldName).GetValue(m_instance)); }
		public T GetStatic<T>(string fieldName) { return Wrap<T>(m_type.GetField(fieldName).GetValue(null)); }
		public void Set<T>(string fieldName, T value) { m_type.GetField(fieldName).SetValue(m_instance, value); }
		/// <summary>
		/// Does nothing here, while Unity's Dispose releases the Java reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}
}

namespace com.unity3d.player
{
	using UnityEngine;

	// Stands in for Unity's Android player class: a plug-in's UnitySendMessage reaches the named object in the frame loop.
	public static class UnityPlayer
	{
		public static void UnitySendMessage(string gameObjectName, string methodName, string message)
		{
			Player.After(0f, () =>
			{
				GameObject go = GameObject.Find(gameObjectName);
				if (go != null) go.SendMessage(methodName, message);
				else Debug.LogWarning("UnitySendMessage: object " + gameObjectName + " not found");
			});
		}
	}
}
