/*
 * Declares an attribute that takes a Type for marking methods; its constructor stores nothing.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {

	public MonoPInvokeCallbackAttribute(Type type)
	{
	}
}
