/*
 * Declares a callback marker attribute that ignores its type argument, and a binary-serialized
 * asset that holds font bytes.
 */
using System;
using UnityEngine;

#region Attributes
public sealed class MonoPInvokeCallbackAttribute: Attribute
{ public MonoPInvokeCallbackAttribute(Type type) {} }
#endregion

[PreferBinarySerialization]
public class NoesisFont : ScriptableObject
{
	public string source;
	
	[HideInInspector]
    public byte[] content;
}
