// Stand-in for UnityEngine's AndroidJavaObject, AndroidJavaClass and AndroidJNIHelper: a tiny simulated device that answers the Java calls the scripts make (activity, AccountManager from ANDROID_ACCOUNT, GCM plugin, billing plugin that never charges).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string javaClass;
		internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		internal AndroidJavaObject[] elements;   // set for Java arrays
		IntPtr raw;

		internal AndroidJavaObject(string javaClass) { this.javaClass = javaClass; }

		public FieldType Get<FieldType>(string fieldName)
		{
			object value;
			// A missing field throws InvalidOperationException in this stub, where Unity throws
			// AndroidJavaException.
			if (!fields.TryGetValue(fieldName, out value)) throw AndroidDevice.Missing("field " + javaClass + "." + fieldName);
			return (FieldType)value;
		}

		public FieldType GetStatic<FieldType>(string fieldName) { return (FieldType)AndroidDevice.Static(javaClass, fieldName); }

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)AndroidDevice.Call(this, javaClass + "." + methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)AndroidDevice.Call(null, javaClass + "." + methodName, args);
		}

		public void CallStatic(string methodName, params object[] args) { AndroidDevice.Call(null, javaClass + "." + methodName, args); }

		public IntPtr GetRawObject()
		{
			// The handle is a 1-based index into this stub's own list, not a JNI reference, and an
			// object gets it on its first request.
			if (raw == IntPtr.Zero) raw = AndroidDevice.Handle(this);
			return raw;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
			if (!AndroidDevice.classes.Contains(className)) throw AndroidDevice.Missing("class " + className);
		}
	}

	public static class AndroidJNIHelper
	{
		public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array)
		{
			AndroidJavaObject obj = AndroidDevice.FromHandle(array);
			if (obj == null || obj.elements == null) throw new ArgumentException("not a Java array: " + array);
			// The elements are copied from the stored array, so changes to the result never reach
			// it.
			return (ArrayType)(object)obj.elements.Clone();
		}
	}

	internal static class AndroidDevice
	{
		const string Player = "com.unity3d.player.UnityPlayer", Accounts = "android.accounts.AccountManager",
			Gcm = "com.Sollavel.BattlefieldSpace.GCMUnityPlugin", Billing = "com.kts.andruniintegrbil.GoogBillingUIClass";

		internal static readonly HashSet<string> classes = new HashSet<string> {
			Player, Accounts, Gcm, Billing, "com.kts.andruniintegrbil.plugin.GoogPlayPluginConnect"
		};
		static readonly AndroidJavaObject activity = new AndroidJavaObject("android.app.Activity");
		static readonly AndroidJavaObject application = new AndroidJavaObject("android.app.Application");
		static readonly List<AndroidJavaObject> handles = new List<AndroidJavaObject>();
		static bool gcmReady;

		internal static Exception Missing(string what) { return new InvalidOperationException("java.lang.NoSuchMethodError / ClassNotFoundException: " + what); }

		internal static object Static(string javaClass, string field)
		{
			if (javaClass == Player && field == "currentActivity") return activity;
			throw Missing("static field " + javaClass + "." + field);
		}

		// self is null for static methods
		internal static object Call(AndroidJavaObject self, string method, object[] a)
		{
			// Only the calls listed below are answered; any other method throws here, where Unity
			// would run the real Java method.
			switch (self == null ? "static " + method + "/" + a.Length : method + "/" + a.Length) {
			case "android.app.Activity.getApplication/0":
				return application;
			case "static android.accounts.AccountManager.get/1":
				if (a[0] != application && a[0] != activity) break;
				return new AndroidJavaObject(Accounts);
			case "android.accounts.AccountManager.getAccountsByType/1":
				string name = Environment.GetEnvironmentVariable("ANDROID_ACCOUNT");
				AndroidJavaObject array = new AndroidJavaObject("[Landroid.accounts.Account;") { elements = new AndroidJavaObject[0] };
				if ("com.google".Equals(a[0]) && !string.IsNullOrEmpty(name)) {
					AndroidJavaObject account = new AndroidJavaObject("android.accounts.Account");
					account.fields["name"] = name;
					account.fields["type"] = "com.google";
					array.elements = new[] { account };
				}
				return array;
			case "static " + Gcm + ".initialize/4":
				gcmReady = true;
				Engine.Event("gcm initialize: " + a[1] + " / " + a[2] + " / " + a[3]);
				return null;
			case "static " + Gcm + ".register/0":
				if (!gcmReady) break;
				Engine.Event("gcm register");
				return null;
			case "static " + Gcm + ".testPluginCall/0":
				return gcmReady ? "GCMUnityPlugin ready" : "GCMUnityPlugin not initialized";
			case "static " + Billing + ".launchAndSyncBill/4":
				// the purchase screen takes the focus, is closed unpaid and gives the focus back
				Engine.Event("billing: " + a[2] + " not paid");
				Engine.Broadcast("OnApplicationFocus", false);
				Deferred.Run(Engine.frameTime, () => Engine.Broadcast("OnApplicationFocus", true));
				return null;
			}
			throw Missing(method + " with " + a.Length + " argument(s)" + (self == null ? " (static)" : ""));
		}

		internal static IntPtr Handle(AndroidJavaObject obj)
		{
			handles.Add(obj);
			return new IntPtr(handles.Count);
		}

		internal static AndroidJavaObject FromHandle(IntPtr ptr)
		{
			long i = ptr.ToInt64();
			return i >= 1 && i <= handles.Count ? handles[(int)i - 1] : null;
		}
	}
}
