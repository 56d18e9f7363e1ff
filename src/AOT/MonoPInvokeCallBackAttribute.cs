/*
 * Attribute that takes a delegate type; its constructor ignores the argument.
 */
using System;

namespace AOT
{
	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}
}
