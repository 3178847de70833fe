using UnityEngine;

public class AndroidAccount : MonoBehaviour {

	private static string accountName = string.Empty;

	public static string accountNameVal
	{
	    get {
			// An empty name triggers a fresh lookup on every read, so devices without a Google
			// account query the account manager each time.
			if (accountName.Length == 0) {
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaClass am = new AndroidJavaClass("android.accounts.AccountManager");
				AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaObject app = currentActivity.Call<AndroidJavaObject> ("getApplication");
				AndroidJavaObject manager = am.CallStatic<AndroidJavaObject> ("get", app);
				AndroidJavaObject accountsByType = manager.Call<AndroidJavaObject> ("getAccountsByType", "com.google");
				AndroidJavaObject[] accounts = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]>(accountsByType.GetRawObject());
				// Takes the first Google account only; the order comes from the account manager.
				if (accounts.Length > 0)
					accountName = accounts [0].Get<string>("name");
			}
			return accountName;
		}
	}
}
