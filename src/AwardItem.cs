/*
 * Holds one achievement award: the achievement profile looked up by id in the shared config table,
 * plus a date and score. The one-argument constructor leaves date null and scores zero, and
 * nothing changes them later.
 */
using UnityEngine;

public class AwardItem  {

	private string date;
	
	private AchievementProfile achievementItem;
	private int scores;
	
	public AwardItem(int id) {
		achievementItem=(AchievementProfile)RocketConfigParams.achievementsVal[id];
	} // end constructor
	
	public AwardItem(int id, string date, int scores) {
		this.date=date;
		achievementItem=(AchievementProfile)RocketConfigParams.achievementsVal[id];
		this.scores=scores;
	} // end constructor
	
	public AchievementProfile achievementItemVal {
		get { return achievementItem; }
	}
	
	public string dateVal {
		get { return date; }
	}
	
	public int scoresVal {
		get { return scores; }
	}

} // end class AwardItem
