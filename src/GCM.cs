/*
 * Wraps a Java push-registration plugin class: Initialize passes it the current activity, the
 * player's name and email, and a registration host, and the other calls forward to its static
 * methods.
 */
using UnityEngine;

public class GCM {
	
	private const string CLASS_NAME = "com.Sollavel.BattlefieldSpace.GCMUnityPlugin";
	
	private static AndroidJavaClass pluginGCM;
	private static AndroidJavaObject currentActivity;
	
	public static void Initialize (string playerName, string playerEmail, string hostGcmReg)
	{
		AndroidJavaClass unityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject> ("currentActivity");
		
		pluginGCM = new AndroidJavaClass (CLASS_NAME);
		pluginGCM.CallStatic ("initialize", currentActivity, playerName, playerEmail, hostGcmReg);
	}
	
	public static void Register ()
	{
		// pluginGCM is set only in Initialize, so calling Register or testCall before it fails on
		// a null reference.
		pluginGCM.CallStatic ("register");
	}
	
	public static string testCall ()
	{
		return pluginGCM.CallStatic<string> ("testPluginCall");
	}
}
