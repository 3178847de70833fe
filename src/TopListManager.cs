/*
 * Loads ranking data from the web service and parses it into the topList array and the title shown
 * by the top list screens. ShowGameOver and ShowTopList each start a WSController request whose
 * handler runs InitTopList, or leaves an empty list on failure. ShowGameOver also turns the
 * player's stats saved by SetPreviousPlayerResults into difference labels; its handler hides the
 * spinner and clears loadingGameOver, while the handler for ShowTopList opens the tournament menu.
 */
using UnityEngine;
using System;

public class TopListManager : MonoBehaviour {
    
    /// <summary>
    /// True from LoadingGameOver until the game-over list has arrived and TopListLoadedForGameOver
    /// has run.
    /// </summary>
    private static bool loadingGameOver = true;
    public static bool loadingGameOverVal { get { return loadingGameOver; } }
    
    private static string title;
    public static string titleVal { get { return title; } }
    
    private static bool playerWin = false;
    public static bool playerWinVal { get { return playerWin; } }
    public static bool playerWinSet { set { playerWin = value; } }
    
    private static int prevPlayerRank;
    private static int prevPlayerScores;
    private static int prevPlayerXp;
    private static int prevPlayerAchievementsCount;
    
    public static void LoadingGameOver() {
        loadingGameOver = true; 

        MenuManager.GoToMenu(MENU_STATUSES.gameresults);
        MenuManager.ShowSpinner();
    }
    
    /// <summary>
    /// ShowGameOver subtracts these from the current profile values, so they must hold the values
    /// from before the game.
    /// </summary>
    public static void SetPreviousPlayerResults(int rank, int scores, int xp, int achievementsCount) {
        prevPlayerRank = rank;
        prevPlayerScores = scores;
        prevPlayerXp = xp;
        prevPlayerAchievementsCount = achievementsCount;
    }

    private static int positionChange = 0;
    public static int positionChangeVal { get { return positionChange; } }
    
    private static int rankDiff;
    public static int rankDiffVal { get { return rankDiff; } }
    
    private static string scoresDiffLabel;
    public static string scoresDiffLabelVal { get { return scoresDiffLabel; } }
    
    private static string xpDiffLabel;
    public static string xpDiffLabelVal { get { return xpDiffLabel; } }
    
    public static TopListItem[] topList;

    public Vector2 scrollPosition0;
    public static int myPositionInScrollList = 0;
    
    private static void InitTopList(string xml) {
        // A list without the player has no own row and no position change.
        myPositionInScrollList = 0;
        positionChange = 0;
        // The whole response is this marker when no challenge runs; the method returns here,
        // before TopListGUI.InitLoaded.
        if(xml == "challenge_not_active") {
            title = "Challenge not active";
            topList = new TopListItem[0];
            return;
        } else {
            xml = RocketCommonUtils.getContentOfTag(xml, "rankingdata");
            title = RocketCommonUtils.getContentOfTag(xml, "rankingtitle");

            string parametersXML = RocketCommonUtils.getContentOfTag(xml, "params");
            // The time suffix is added only when params exists and both days and hours are given:
            // days "2", hours "5" gives " - 2 day(s) 5 hour(s) remains", and days "0", hours "5",
            // minutes "30" gives " - 5 hour(s) 30 minute(s) remains".
            if (parametersXML != null) {
                string daysStr = RocketCommonUtils.getContentOfTag (xml, "tournamentDaysRemain");
                string hoursStr = RocketCommonUtils.getContentOfTag (xml, "tournamentHoursRemain");
                string minutesStr = RocketCommonUtils.getContentOfTag (xml, "tournamentMinutesRemain");
                if (daysStr != null && hoursStr != null) {
                    if (daysStr != "0") {
                        title += " - " + daysStr + " day(s) " + hoursStr + " hour(s) remains";
                    } else {
                        title += " - " + hoursStr + " hour(s) " + minutesStr + " minute(s) remains";
                    }
                }
            }

            xml = RocketCommonUtils.getContentOfTag(xml, "playerslist");
                
            // The no_data marker yields an empty list.
            if (xml != "no_data") {
                int numOfPlayers = Int16.Parse(RocketCommonUtils.getContentOfTag(xml, "numofplayers"));
                // The array is sized from numofplayers; an index whose playerdata entry is missing
                // leaves its slot null.
                topList = new TopListItem[numOfPlayers];

                for (int i = 1; i <= numOfPlayers; i++) {
                    string entryXML = RocketCommonUtils.getContentOfTag(xml, "playerdata" + i);

                    if (entryXML != null) {
                        int posChange = 0;
                        string poschangeXML = RocketCommonUtils.getContentOfTag(entryXML, "poschange");
                        // poschange is optional and defaults to 0.
                        if(poschangeXML != null) {
                            posChange = Int16.Parse(poschangeXML);
                        }

                        TopListItem item = new TopListItem(
                            RocketCommonUtils.getContentOfTag(entryXML, "plname"), 
                            RocketCommonUtils.getContentOfTag(entryXML, "scores"), 
                            RocketCommonUtils.getContentOfTag(entryXML, "rank"),
                            RocketCommonUtils.getContentOfTag(entryXML, "avatarid"),
                            Int16.Parse(RocketCommonUtils.getContentOfTag(entryXML, "position")),
                            posChange
                        );
                            
                        topList[i - 1] = item;

                        // Loads images under the keys avatar plus id and rank plus rank, the same
                        // avatar key scheme that SelectionManager reads.
                        ImageLoader.LoadImage(RocketConfigParams.siteUrlVal + "/img/avatars/" + item.avatarVal + ".jpg", "avatar" + item.avatarVal);
                        ImageLoader.LoadImage(RocketConfigParams.siteUrlVal + "/img/ranks/" + item.rankVal + "-small.png", "rank" + item.rankVal);
                        
                        // Rows are matched by display name; if several rows match, the last one
                        // wins.
                        if (item.nameVal == MenuManager.playerNameVal) {
                            myPositionInScrollList = i - 1;
                            positionChange = posChange;
                        }
                    }
                }
            } else {
                topList = new TopListItem[0];
            }
        }

        TopListGUI.InitLoaded();
    }

    /// <summary>
    /// Equal values give "0", 120 against 100 gives "+20", and 90 against 100 gives "-10", the
    /// minus coming from the int itself.
    /// </summary>
    private static string DiffLabel(int current, int prev) {
        string ret = "0";
        
        if(current != prev) {
            ret = string.Empty;
            
            int diff = current - prev;
            if(diff > 0) {
                ret = "+";
            }
            ret += diff;
        }
        
        return ret;
    }
    
    private static void TopListLoadedForGameOver(bool result, string message, string xml) {
        // The spinner is hidden and the loading flag cleared whether or not the request succeeded.
        if(result) {        
            InitTopList(xml);
        } else {        
            topList = new TopListItem[0];
        }

        MenuManager.HideSpinner();
        loadingGameOver = false;
    }
    
    private static void TopListLoaded(bool result, string message, string xml) {
        if(result) {
            InitTopList(xml);
        } else {
            topList = new TopListItem[0];
        }
        
        // The tournament menu opens even on failure, then with an empty list.
        MenuManager.GoToMenu(MENU_STATUSES.topTournament);
    }
    
    public static void ShowGameOver() {
        // A plain difference: rank 5 after rank 4 gives 1.
        rankDiff = MenuManager.playerRankVal - prevPlayerRank;

        scoresDiffLabel = DiffLabel(MenuManager.playerScoresVal, prevPlayerScores);

        xpDiffLabel = DiffLabel(MenuManager.playerExpointsVal, prevPlayerXp);

        Dispatcher updateDispatcher = new Dispatcher();
        updateDispatcher.wscHandler = TopListLoadedForGameOver;
        // The request runs as a coroutine, and the handler fires later when it completes.
        Coroutiner.StartCoroutine(WSController.Instance.TopList(updateDispatcher, "getmobappactiverankingdata"));
    }
    
    public static void ShowTopList(string method) {
        Dispatcher updateDispatcher = new Dispatcher();
        updateDispatcher.wscHandler = TopListLoaded;

        Coroutiner.StartCoroutine(WSController.Instance.TopList(updateDispatcher, method));
    }

    public static void OpenPlayerWebPage(string playerName) {
        // The name is URL-escaped so spaces and symbols survive in the query string.
        MenuManager.OpenUrl(MenuManager.siteUrlVal + "/player.html?name=" + WWW.EscapeURL(playerName));
    }
}
