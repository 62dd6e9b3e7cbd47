// Stand-in for UnityEngine.Events (UnityAction, UnityEvent): runtime listeners plus "persistent" calls (target object + method name, as a scene file wires them).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	/// <summary>A call set up like the inspector does: a method of a target object found by name, with an optional fixed argument.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
		public bool hasArgument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		// Persistent calls hold Object references, so Instantiate re-points them at the copies.
		[SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		// Runtime listeners are delegates; like Unity, a copy of the owner does not get them.
		[NonSerialized] List<Delegate> m_Calls;

		protected List<Delegate> Calls => m_Calls ?? (m_Calls = new List<Delegate>());
		protected void AddCall(Delegate d) { if (d != null) Calls.Add(d); }
		protected void RemoveCall(Delegate d) { int i = Calls.LastIndexOf(d); if (i >= 0) Calls.RemoveAt(i); }

		public void RemoveAllListeners() => Calls.Clear();
		public int GetPersistentEventCount() => m_PersistentCalls.Count;
		public Object GetPersistentTarget(int index) => m_PersistentCalls[index].target;
		public string GetPersistentMethodName(int index) => m_PersistentCalls[index].methodName;

		/// <summary>Wires target.methodName (any access; the event's own arguments are passed when it takes them).</summary>
		public void AddPersistentListener(Object target, string methodName) =>
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		/// <summary>Wires target.methodName(argument), as the inspector's int/float/string/bool/Object argument.</summary>
		public void AddPersistentListener(Object target, string methodName, object argument) =>
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });

		protected void InvokeAll(object[] args)
		{
			foreach (var pc in m_PersistentCalls.ToArray())
			{
				if (pc.target == null || string.IsNullOrEmpty(pc.methodName)) continue;
				object[] callArgs = pc.hasArgument ? new[] { pc.argument } : args;
				MethodInfo m = FindMethod(pc.target.GetType(), pc.methodName, callArgs.Length);
				if (m == null && !pc.hasArgument && args.Length > 0) { callArgs = new object[0]; m = FindMethod(pc.target.GetType(), pc.methodName, 0); }
				if (m == null) throw new MissingMethodException(pc.target.GetType().Name, pc.methodName);
				try { m.Invoke(pc.target, callArgs); }
				catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
			foreach (var d in Calls.ToArray())
			{
				try { d.DynamicInvoke(args); }
				catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		}

		static MethodInfo FindMethod(Type t, string name, int argc)
		{
			for (; t != null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc) return m;
			return null;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => AddCall(call);
		public void RemoveListener(UnityAction call) => RemoveCall(call);
		public void Invoke() => InvokeAll(new object[0]);
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => AddCall(call);
		public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
		public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) => AddCall(call);
		public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);
		public void Invoke(T0 arg0, T1 arg1) => InvokeAll(new object[] { arg0, arg1 });
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) => AddCall(call);
		public void RemoveListener(UnityAction<T0, T1, T2> call) => RemoveCall(call);
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) => InvokeAll(new object[] { arg0, arg1, arg2 });
	}
}
