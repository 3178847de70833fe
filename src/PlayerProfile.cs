/*
 * Holds the local player's profile and fills it from a server response. Init pulls each value out
 * of a tagged string with RocketCommonUtils.getContentOfTag, then derives the perk flags, the rank
 * progress percentage and the newly won awards. Achievement ids are resolved through
 * RocketConfigParams, and level scores go into the static PlayerController.levelProgress. If any
 * step throws, Init reports the error together with the raw data, logs it and returns false, and
 * fields set before the failure keep their new values.
 */
using UnityEngine;
using System;
using System.Linq;

public class PlayerProfile
{
	//auth fields
	public string name = string.Empty;
	public string email = string.Empty;
	public string pass = string.Empty;
	public string countryCode = "US";
	//----------------
	private int coins;
	public long facebookId;
	public bool shield;
	private bool energyReloader;
	public int notifyOnPlayersOnline;
	private int experiencePoints;
	private AchievementProfile[] achievements;
	
	public float accuracy;
	public float killed;
	
	public int shipId = 301;
	public int gunId = 201;
	public int rank = 1;
	public int scores = 100;
	private int progress;
	/// <summary>
	/// Starts as a one-element array holding 0 until Init or a purchase replaces it.
	/// </summary>
	public int[] purchased = new int[1];
	public int avatarId = 501;
	private int newAwardsIndex;
	private bool inited = false;
	
	public int shipIdVal
	{
		get {
			return shipId;
		}
	}
	
	public int scoresVal
	{
		get {
			return scores;
		}
	}
	
	public int coinsVal
	{
		get
		{
			return coins;
		}
		set
		{
			coins = value;
		}
	}
	
	public CloudRegionCode regionVal
	{
		get
		{
			// The stored int is cast to the enum, and none is returned when no region was saved.
			if (PlayerPrefs.HasKey("region"))
			{
				try
				{
					return (CloudRegionCode) PlayerPrefs.GetInt("region");
				}
				catch (Exception)
				{
					return CloudRegionCode.none;
				}
			}
			return CloudRegionCode.none;
		}
	}
	
	public bool energyReloaderVal
	{
		get {
			return energyReloader;
		}
		set {
			energyReloader = value;
		}
	}
	
	public int experiencePointsVal
	{
		get {
			return experiencePoints;
		}
	}
	
	public AchievementProfile[] achievementsVal
	{
		get { return achievements; }
	}
	
	public int progressVal
	{
		get { return progress; }
	}
	
	public int newAwardsIndexVal
	{
		get { return newAwardsIndex; }
	}
	
	public bool initedVal
	{
		get { return inited; }
	}
	
	public bool Init (string xmlData)
	{
		try
		{
			countryCode = RocketCommonUtils.getContentOfTag(xmlData, "playerCountryCode");
			// Int16.Parse rejects values above 32767, which makes the whole Init fail; scores and
			// coins grow past that and are read as Int32.
			shipId = Int16.Parse(RocketCommonUtils.getContentOfTag(xmlData, "playerShipType"));
			gunId = Int16.Parse(RocketCommonUtils.getContentOfTag(xmlData, "playerWeaponId"));
			rank = Int16.Parse(RocketCommonUtils.getContentOfTag(xmlData, "playerRank"));
			scores = Int32.Parse(RocketCommonUtils.getContentOfTag(xmlData, "playerScores"));
			
			// A missing tag yields null, which passes this sentinel check and then fails the
			// parse, aborting Init.
			if (RocketCommonUtils.getContentOfTag(xmlData, "facebookid") != "no_fb_id") {
				facebookId = Int64.Parse(RocketCommonUtils.getContentOfTag(xmlData, "facebookid"));
			}
			
			string purchasedList = RocketCommonUtils.getContentOfTag(xmlData, "purchaseditems");
			if (purchasedList != "no_purchased_items")
			{
				purchased = StrToArray(purchasedList);
			}
			
			ParseLevels(RocketCommonUtils.getContentOfTag(xmlData, "singleplayerlevels"));
			
			ParseAchievements(RocketCommonUtils.getContentOfTag(xmlData, "achievements"));
			
			avatarId = Int16.Parse(RocketCommonUtils.getContentOfTag(xmlData, "avatar"));
			
			coins = Int32.Parse(RocketCommonUtils.getContentOfTag(xmlData, "coins"));
			experiencePoints = Int32.Parse(RocketCommonUtils.getContentOfTag(xmlData, "experiencePoints"));
			
			// Each perk turns on when the rank reaches the perk's minimum rank or its item was
			// bought; Init only ever sets these flags to true, never back to false.
			if (RocketConfigParams.perksVal[0].minrankVal <= rank || isPurchased(RocketConfigParams.perksVal[0].idVal))
			{
				shield = true;
			}
			
			if (RocketConfigParams.perksVal[1].minrankVal <= rank || isPurchased(RocketConfigParams.perksVal[1].idVal))
			{
				energyReloader = true;
			}
			
			// -------------------ProgressBarCalc
			if (rank < 5)
			{
				// This is the percentage of the way from the current rank's score threshold to the
				// next one: thresholds of 1000 and 2000 with 1500 scores give 500*100/1000 = 50,
				// and rank 5 and above shows 100.
				progress = (int) Mathf.Round((scores-RocketConfigParams.scoresToRankVal[rank])*100/(RocketConfigParams.scoresToRankVal[rank+1]-RocketConfigParams.scoresToRankVal[rank]));
			} else
			{
				progress = 100;
			}
			
			// Runs only after the ship, gun and avatar ids have been parsed.
			MenuManager.InitPlayerImages();
			
			string awards = RocketCommonUtils.getContentOfTag(xmlData, "newchallengeawards");
			if (awards != "no_new_awards")
			{
				// The awards block holds a count and one sub-tag per award (awards0, awards1, …),
				// and a missing sub-tag leaves a null slot in newAwards.
				int numOfAwards = Int16.Parse(RocketCommonUtils.getContentOfTag(awards, "numofawards"));
				AchievementProfile[] newAwards = new AchievementProfile[numOfAwards];
				
				for (int i=0; i<numOfAwards; i++)
				{
					string award = RocketCommonUtils.getContentOfTag(awards, "awards"+i);
					if (award != null)
					{
						int id = Int16.Parse(RocketCommonUtils.getContentOfTag(award, "id"));
						newAwards[i] = (AchievementProfile) RocketConfigParams.achievementsVal[id];
					}
				}
				
				// newAwardsIndex marks where the new awards begin: with 3 earlier achievements and
				// 2 new ones it is 3 and the array grows to 5, while -1 means nothing new.
				if (achievements != null)
				{
					newAwardsIndex = achievements.Length;
					achievements = achievements.Concat(newAwards).ToArray();
				} else
				{
					newAwardsIndex = 0;
					achievements = newAwards;
				}
				
			} else
			{
				newAwardsIndex = -1;
			}
			
			//Push notification data
			notifyOnPlayersOnline = Int16.Parse(RocketCommonUtils.getContentOfTag(xmlData, "notifyOnPlayersOnline"));

			// Set only after every step above has succeeded.
			inited = true;
			return true;
		} catch (Exception e)
		{
			WSInvoker ws = new WSInvoker();
			ws.logRemoteException("PlayerProfile.Init()\n" + e.ToString() + "\nxmlData:\n" + xmlData);
			
			Debug.LogError(e.ToString());
			return false;
		}
	}
	
	public bool isPurchased(int itemId)
	{
		if (Array.IndexOf(purchased, itemId) >= 0)
		{
			return true;
		}
		
		return false;
	}
	
	private int[] StrToArray(string idList)
	{
		// Splits on ';' and parses each piece, so "4;9" gives [4, 9]; an empty piece throws
		// FormatException.
		string[] ids = idList.Split(';');
		return Array.ConvertAll(ids, int.Parse);
	}
	
	public void addPurchase(int itemId)
	{
		// Arrays have a fixed size, so each purchase copies everything into a new array one
		// element longer.
		int[] grownPurchases = new int[1+purchased.Length];
		purchased.CopyTo(grownPurchases, 0);
		grownPurchases[purchased.Length] = itemId;
		purchased = grownPurchases;
	}
	
	public void syncPurchases(string purchasedStr)
	{
		int[] newPurchased = StrToArray(purchasedStr);
		if (newPurchased.Length > 0)
		{
			// Union keeps a single copy of each id, which also drops duplicates already in
			// purchased, and keeps the order in which ids are first seen.
			purchased = purchased.Union(newPurchased).ToArray();
		}
	} 

	private void ParseLevels (string singleplayerlevels)
	{
		// Reset to 100 zeros on every Init, so no scores carry over from an earlier profile.
		PlayerController.levelProgress = new int[100];
		
		//parse levels
		if (singleplayerlevels != "no_data") {
            var levelToScore = singleplayerlevels.Split (';');
            var i = 0;
            foreach (var item in levelToScore) {
                var levelAndScore = item.Split('_');
                // Each entry has the form level_score, and only the part after '_' is stored, at
                // the entry's position in the list rather than at the level number.
                PlayerController.levelProgress[i] = int.Parse(levelAndScore[1]);
                ++i;
            }
		} else {
			PlayerController.levelProgress [0] = 0;
		}
	}

	private void ParseAchievements(string achievementsList)
	{
		// With no_data, achievements left by an earlier Init stay as they were.
		if (achievementsList != "no_data")
		{
			int[] achievementsIds = StrToArray(achievementsList);
			int i=0;
			achievements = new AchievementProfile[achievementsIds.Length];
			foreach (int id in achievementsIds)
			{
				achievements[i] = (AchievementProfile) RocketConfigParams.achievementsVal[id];
				i+=1;
			}
		}
	}
}
