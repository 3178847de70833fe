/*
 * Builds the set of bot profiles for an offline match from XML text stored beforehand with
 * SetFromXML. SetAIListForGame parses the "all" section into five pools, one per bot level. It
 * then reads the "active" section for the player's rank, where each entry names a level, and draws
 * a random profile from that level's pool for each bot. Drawn profiles are removed from their
 * pool, so one match cannot hold the same profile twice. Every call rebuilds the pools from the
 * XML. All state is static and shared.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

public class AIGenerator {
	/// <summary>
	/// Bots of the current match. AIGame reads them by index and spawns one ship for each.
	/// </summary>
	private static AIProfile[] AIListForGame;
	
	/// <summary>
	/// Five pools: index 0 holds level1 and index 4 holds level5.
	/// </summary>
	private static List<AIProfile>[] AIProfileCollection;
	private static string xml;
	
	public static AIProfile[] AIListForGameVal {
		get { return AIListForGame; }
	}

	public static string xmlVal {
		get { return xml; }
	}
	public static void SetFromXML(string xmlData) {
		xml = xmlData;
	}
	
	public static void ResetAIListForGame() {
		// An empty array, so iterating the list spawns no bots.
		AIListForGame = new AIProfile[0];
	}

	private static void SetAIProfileCollection(string xml) {
		AIProfileCollection = new List<AIProfile>[5];
		string all = RocketCommonUtils.getContentOfTag(xml, "all");
		// Levels are numbered 1 to 5 in the tags but 0 to 4 in the array.
		for (int i = 1; i <= 5; i++) {
			AIProfileCollection[i-1] = new List<AIProfile>();
			string oneRankGroup = RocketCommonUtils.getContentOfTag(all, "level"+i);
			// The number of child entries counted for this level decides how many bot1, bot2, ...
			// tags are read.
			int countBots = RocketCommonUtils.countOfChildNodes("<root>"+all+"</root>", "level"+i);
			
			for (int j=1; j<=countBots; j++) {
				string oneBotDataGroup = RocketCommonUtils.getContentOfTag(oneRankGroup, "bot"+j);
				
				PlayerProfile botProfile = new PlayerProfile();
				botProfile.name = RocketCommonUtils.getContentOfTag(oneBotDataGroup, "name");
				// Integer values are parsed with the current culture and throw on a missing or
				// non-numeric tag.
				botProfile.shipId = Int16.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "shipId"));
				botProfile.gunId = Int16.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "gunId"));
				
				// Fractional values use the invariant culture, so a dot is the decimal separator
				// on every device.
				AIProfile aiProfile = new AIProfile(botProfile
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "rotationSpeed"), CultureInfo.InvariantCulture)
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "shootRateMin"), CultureInfo.InvariantCulture)
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "shootRateMax"), CultureInfo.InvariantCulture)
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "accuracyAngle"), CultureInfo.InvariantCulture)
				                                    , Int32.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "cutOffMin"))
				                                    , Int32.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "cutOffMax"))
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "cutOffRate"), CultureInfo.InvariantCulture)
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "patrolToNextPointDistance"), CultureInfo.InvariantCulture)
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "patrolToChaseDistance"), CultureInfo.InvariantCulture)
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "chaseToAttackDistance"), CultureInfo.InvariantCulture)
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "chaseToPatrolDistance"), CultureInfo.InvariantCulture)
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "attackToPatrolDistance"), CultureInfo.InvariantCulture)
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "aimingDistanceMin"), CultureInfo.InvariantCulture)
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "aimingDistanceMax"), CultureInfo.InvariantCulture)
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "stopDelayForFlightTrajectoryControl"), CultureInfo.InvariantCulture)
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "stopDelayForPatrolToNextPoint"), CultureInfo.InvariantCulture)
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "stopDelayForChaseToAttack"), CultureInfo.InvariantCulture)
				                                    , float.Parse(RocketCommonUtils.getContentOfTag(oneBotDataGroup, "stopDelayForAiming"), CultureInfo.InvariantCulture)								
				
				                                    );
				AIProfileCollection[i-1].Add(aiProfile);
			}
		}
	}

	public static void SetAIListForGame(int playerRank) {
		// Rebuilding the pools first restores any profiles drawn out by an earlier call.
		SetAIProfileCollection(xml);
		
		string active = RocketCommonUtils.getContentOfTag(xml, "active");
		string oneRankGroup = RocketCommonUtils.getContentOfTag(active, "rank"+playerRank);
		
		int countBots = RocketCommonUtils.countOfChildNodes("<root>"+active+"</root>", "rank"+playerRank);
		
		AIListForGame = new AIProfile[countBots];

		int aiRank;
		for (int i=1; i<=countBots; i++) {
			// Each botN value under rankN must be a level from 1 to 5, since it indexes the five
			// pools. For example, a value of 3 draws from the level3 pool.
			aiRank = Int16.Parse(RocketCommonUtils.getContentOfTag(oneRankGroup, "bot"+i));
			AIListForGame[i-1] = GetRandomAIFromCollection(aiRank);
		}
	}

	private static AIProfile GetRandomAIFromCollection(int aiRank) {
		List<AIProfile> aiList = AIProfileCollection[aiRank-1];
		// Integer Random.Range excludes its upper bound, so any entry can be drawn. An empty pool
		// yields index 0, and the list access then throws.
		int randomIndex = UnityEngine.Random.Range(0, aiList.Count);
		
		AIProfile result = aiList[randomIndex];
		// Removing the drawn profile keeps it from being drawn again until the pools are rebuilt.
		aiList.RemoveAt(randomIndex);
		return result;
	}
}
