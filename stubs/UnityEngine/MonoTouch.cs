// Stand-in for Mono's MonoTouch.MonoPInvokeCallbackAttribute, which marks static methods that native code calls back.
using System;

namespace MonoTouch
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type) { }
	}
}
