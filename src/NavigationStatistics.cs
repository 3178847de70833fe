/*
 * Keeps in-memory counters of UI navigation events, keyed by the string constants declared here:
 * the static constructor seeds each of the 18 keys with zero, Click increments one of them, and
 * statisticsParamsVal exposes the table.
 */
using System.Collections;

using UnityEngine;

static class NavigationStatistics
{
	public const string numOfHangarVisits = "numOfHangarVisits";
	public const string numOfCoinsButtonPress = "numOfCoinsButtonPress";
	public const string fbShareAcheivement = "fbShareAcheivement";
	public const string tournamentsButton = "tournamentsButton";
	public const string levelSquare = "levelSquare";
	public const string levelTriangle = "levelTriangle";
	public const string levelHex = "levelHex";
	public const string fbFriendsInviteBtn = "fbFriendsInviteBtn";
	public const string musicOffBtnPresses = "musicOffBtnPresses";
	public const string coins100 = "coins100";
	public const string coins250 = "coins250";
	public const string coins550 = "coins550";
	public const string training = "training";
	public const string buy = "buy";
	public const string avatar = "avatar";
	public const string ship = "ship";
	public const string weapon = "weapon";
	public const string perks = "perks";
	
    private static Hashtable statisticsParams;
	
	static NavigationStatistics ()
	{
		// Hashtable.Add throws on a duplicate key, so the constants must stay distinct, and a new
		// counter needs both a constant and a seeding line here.
		Hashtable st = new Hashtable ();
		
		st.Add (numOfHangarVisits, 0);
		st.Add (numOfCoinsButtonPress, 0);
		st.Add (fbShareAcheivement, 0);
		st.Add (tournamentsButton, 0);
		st.Add (levelSquare, 0);
		st.Add (levelTriangle, 0);
		st.Add (levelHex, 0);
		st.Add (fbFriendsInviteBtn, 0);
		st.Add (musicOffBtnPresses, 0);
		st.Add (coins100, 0);
		st.Add (coins250, 0);
		st.Add (coins550, 0);
		st.Add (training, 0);
		st.Add (buy, 0);
		st.Add (avatar, 0);
		st.Add (ship, 0);
		st.Add (weapon, 0);
		st.Add (perks, 0);
		
		statisticsParams = st;
	}
	
	public static Hashtable statisticsParamsVal
	{
		get {
			// Returns the table itself, not a copy, so callers see later clicks and can change the
			// counts.
			return statisticsParams;
		}
	}
	
	/// <summary>
	/// The values are boxed ints, so each click unboxes, adds one and stores a new box (2 becomes
	/// 3); a key that was never seeded reads back null and the unboxing throws.
	/// </summary>
	public static void Click(string paramKey)
	{
		// set value++ in appropriate slot of dictionary
		statisticsParams[paramKey] = (int)statisticsParams[paramKey] + 1;
	}
}
