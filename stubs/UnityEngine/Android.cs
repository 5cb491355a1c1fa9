// Stand-in for the Unity engine (UnityEngine): the Android bridge (AndroidJavaClass, AndroidJavaObject), a plain stand-in for the device whose activity records each call and whose billing answers unpaid; the engine is not rebuilt.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// One Call made on a Java object: the method name and its arguments.
	public class AndroidJavaCall
	{
		public string ClassName;
		public string Method;
		public object[] Args;
	}

	public class AndroidJavaObject : IDisposable
	{
		// Every Call made on any Java object, in order, for the host to read.
		public static readonly List<AndroidJavaCall> Calls = new List<AndroidJavaCall>();

		// What the billing stand-in answers to "Pay". Unpaid unless a test's own call sets "Success";
		// only a test sets it.
		public static string PayAnswer = "Fail";

		internal static readonly AndroidJavaObject currentActivity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");

		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			Calls.Add(new AndroidJavaCall { ClassName = className, Method = methodName, Args = args });
			// The device's billing: Pay(code, goName, method) answers through UnitySendMessage(goName, method, result).
			if (this == currentActivity && methodName == "Pay")
			{
				GameObject go = GameObject.Find((string)args[1]);
				if (go == null) Debug.Log("UnitySendMessage: object " + args[1] + " not found");
				else go.SendMessage((string)args[2], PayAnswer);
			}
		}

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)currentActivity;
			throw new Exception("java.lang.NoSuchFieldError: no static field " + fieldName + " in " + className);
		}

		public void Dispose() { }

		// For EngineHost.Reset.
		internal static void Clear()
		{
			Calls.Clear();
			PayAnswer = "Fail";
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
