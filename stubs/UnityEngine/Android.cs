// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI): there is no Java here, so every call does nothing.
using System;

namespace UnityEngine
{
	/// <summary>Calls do nothing and return default(T); an AndroidJavaObject result is a new stand-in so chained calls work.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(); }
		public T Get<T>(string fieldName) { return Result<T>(); }
		public T GetStatic<T>(string fieldName) { return Result<T>(); }
		public void Set<T>(string fieldName, T value) { }
		public void SetStatic<T>(string fieldName, T value) { }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public void Dispose() { }
		public override string ToString() { return className; }

		static T Result<T>()
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("java.lang.Object");
			if (typeof(T) == typeof(AndroidJavaClass))
				return (T)(object)new AndroidJavaClass("java.lang.Object");
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI
	{
		public static IntPtr NewGlobalRef(IntPtr obj) { return obj; }
		public static void DeleteGlobalRef(IntPtr obj) { }
	}
}
