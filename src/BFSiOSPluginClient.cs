/*
 * Static entry points for an iOS plugin: one stores a callback object and method name, and the
 * other two only return or log a message that depends on whether the code runs in the macOS
 * editor.
 */
using UnityEngine;

public class BFSiOSPluginClient {

	private static string unityCallbackObjectName;
	private static string unityCallbackMethodName;

	public static void initiOSPluginCallback (string unityCallbackObj, string unityCallbackMethod) {
		unityCallbackObjectName = unityCallbackObj;
		unityCallbackMethodName = unityCallbackMethod;
	}

	public static string getTestPluginMessage() {

		if (Application.platform != RuntimePlatform.OSXEditor) {
			return "Running not on iPhone - getTestPluginMessage";
		} else {		
			return "Running not on real device!!!";
		}
	}

	public static void purchaseiTunesProduct (string productId) {

		if (Application.platform != RuntimePlatform.OSXEditor) {
			Debug.Log("Running not on iPhone - method purchaseiTunesProduct");
		} else {
			Debug.Log("Running not on real device!!!");
		}
	}
}
