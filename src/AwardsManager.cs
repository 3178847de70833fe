/*
 * Fetches the player's awards from the web service and builds the array that AwardsGUI shows:
 * challenge awards parsed from the reply come first, then the profile's achievements. Load starts
 * the request. Loaded runs as its callback, fills list, resizes the GUI scroll area and switches
 * menus.
 */
using UnityEngine;

public class AwardsManager : MonoBehaviour {

	private static string title;
	private static AwardItem[] list;
	private static int achievementsCount;

	public static string titleVal{get{return title;}}
	public static AwardItem[] listVal{get{return list;}}
	
	public static void Load(){
		Dispatcher dispatcher = new Dispatcher();
		dispatcher.wscHandler=Loaded;
		Coroutiner.StartCoroutine(WSController.Instance.Awards(dispatcher));
	}	
	
	private static void Loaded(bool result, string message, string xml){		
		title=PlayerController.myProfile.name;
		// A profile without achievements counts none.
		achievementsCount=0;
		if(PlayerController.myProfile.achievementsVal!=null){
			achievementsCount=PlayerController.myProfile.achievementsVal.Length;
		}		
		if(result){
			Init(xml);
		}else{
			list = new AwardItem[achievementsCount];
			InitAchievements(0);
		}
		AwardsGUI.InitLoaded();
		MenuManager.GoToMenu(34); 
	}
	
	private static void Init(string xml){
		
		// A reply of no_awards_data_for_player inside challengesawards means there are no
		// challenge awards, and the list then holds achievements only.
		xml=RocketCommonUtils.getContentOfTag(xml, "challengesawards");
		
		if(xml!="no_awards_data_for_player"){
			// Int16.Parse throws on non-numeric text and on values above 32767. The same holds for
			// the id and scores below.
			int numOfChallengesAwards = System.Int16.Parse(RocketCommonUtils.getContentOfTag(xml, "numofawards"));
			xml=RocketCommonUtils.getContentOfTag(xml, "awards");
			// Challenge awards take slots 0 to n-1 and achievements follow. For example, 2 awards
			// and 3 achievements give 5 slots, with the achievements at 2, 3 and 4.
			list = new AwardItem[numOfChallengesAwards+achievementsCount];
			for(int i=0; i<numOfChallengesAwards; i++){
				string itemStr = RocketCommonUtils.getContentOfTag(xml, "awards"+i);
				if(itemStr!=null){
					int id = System.Int16.Parse(RocketCommonUtils.getContentOfTag(itemStr, "id"));
					string date = RocketCommonUtils.getContentOfTag(itemStr, "date");
					int scores = System.Int16.Parse(RocketCommonUtils.getContentOfTag(itemStr, "scores"));
					AwardItem item = new AwardItem(id, date, scores);
					list[i]=item;
					ImageLoader.LoadImage(item.achievementItemVal.iconVal, "achievements"+item.achievementItemVal.idVal); 
				}
			}
			InitAchievements(numOfChallengesAwards);
		}else{
			list = new AwardItem[achievementsCount];
			InitAchievements(0);
		}
	}
	
	/// <summary>
	/// Fills achievementsCount slots starting at startIndex, so the array must already have room
	/// for startIndex+achievementsCount items. Each item is built from the achievement id alone.
	/// </summary>
	private static void InitAchievements(int startIndex){
		if(achievementsCount>0){
			for(int i=0; i<achievementsCount; i++){
				AwardItem item = new AwardItem(PlayerController.myProfile.achievementsVal[i].idVal);
				list[i+startIndex]=item;			
				ImageLoader.LoadImage(item.achievementItemVal.iconVal, "achievements"+item.achievementItemVal.idVal); 
			}
		}
		
	}
	
}
