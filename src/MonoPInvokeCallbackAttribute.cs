/*
 * Declares a sealed attribute whose constructor takes a Type and discards it.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {

	public MonoPInvokeCallbackAttribute(Type type){
	}
}
