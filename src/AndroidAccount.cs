/*
 * Reads the name of the first Android account of type com.google through the JNI bridge and caches
 * it in a static field, so later reads skip the Java calls.
 */
using UnityEngine;

public class AndroidAccount : MonoBehaviour {

	private static string accountName = string.Empty;

	public static string accountNameVal
	{
	    get {
			// An empty cache means no name has been found yet, so when the device has no such
			// account the lookup runs again on every read.
			if (accountName.Length == 0) {
				AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaClass accountManagerClass = new AndroidJavaClass("android.accounts.AccountManager");
				AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaObject app = currentActivity.Call<AndroidJavaObject> ("getApplication");
				AndroidJavaObject manager = accountManagerClass.CallStatic<AndroidJavaObject> ("get", app);
				AndroidJavaObject accountsByType = manager.Call<AndroidJavaObject> ("getAccountsByType", "com.google");
				AndroidJavaObject[] accounts = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]>(accountsByType.GetRawObject());
				if (accounts.Length > 0)
					accountName = accounts [0].Get<string>("name");
			}
			return accountName;
		}
	}
}
