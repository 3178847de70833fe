using UnityEngine;

/// <summary>
/// Session state of the local player, and the packing of a profile into Photon instantiation
/// data.
/// </summary>
public static class PlayerController
{
	public static PlayerProfile myProfile = new PlayerProfile();
	public static bool isAuth;
	// Best result in percent per wave, index = wave - 1; PlayerProfile.ParseLevels replaces it.
	public static int[] levelProgress = new int[100];
	public static string securityCode;
	public static bool offlineMode;
	
	private const string randomChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
	
	/// <summary>
	/// Only what a ship needs is sent: name, ship id and gun id, in that order. Bot profiles set
	/// nothing else.
	/// </summary>
	public static object[] convertPlayerProfileToObjArray(PlayerProfile profile)
	{
		object[] data = new object[3];
		data[0] = profile.name;
		data[1] = profile.shipId;
		data[2] = profile.gunId;
		return data;
	}
	
	public static PlayerProfile convertObjArrayToPlayerProfile(object[] data)
	{
		PlayerProfile profile = new PlayerProfile();
		profile.name = (string)data[0];
		profile.shipId = (int)data[1];
		profile.gunId = (int)data[2];
		return profile;
	}
	
	/// <summary>
	/// A screen diagonal of 7 inches or more counts as a tablet; a device that reports no dpi
	/// counts as a phone.
	/// </summary>
	public static bool isTablet()
	{
		if (Screen.dpi == 0)
		{
			return false;
		}
		float width = Screen.width / Screen.dpi;
		float height = Screen.height / Screen.dpi;
		return Mathf.Sqrt(width * width + height * height) >= 7f;
	}
	
	public static string RandomString(int length)
	{
		string result = string.Empty;
		for (int i = 0; i < length; i++)
		{
			result += randomChars[Random.Range(0, randomChars.Length)];
		}
		return result;
	}
}
