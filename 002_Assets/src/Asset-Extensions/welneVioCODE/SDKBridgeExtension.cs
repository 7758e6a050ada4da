using System;
using System.Reflection;

using UnityEngine;

public class SDKBridgeExtension : SDKBridge
{
	/// <summary>
	/// Gets the Java Object
	/// </summary>
	/// <returns>The java object.</returns>
	public static AndroidJavaObject GetJavaObject ()
	{
		BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
		
		Type type = typeof(SDKBridge);
		// GetField returns null if SDKBridge has no private static "jo", and GetValue then throws.
		FieldInfo fField = type.GetField ("jo", flags);

		return (AndroidJavaObject)fField.GetValue (null);
	}
}
