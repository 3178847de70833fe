/*
 * Draws the leaderboard and the game-over results with Unity's immediate-mode GUI, using static
 * state shared by all methods. Init must run first, because it builds the text styles and takes
 * rowHeight and the scroll window from the screen size. InitLoaded runs once
 * TopListManager.topList is filled, and sets the content height and the starting scroll offset.
 * Render or RenderGameOver then runs on every GUI pass and draws the header, a title area,
 * RenderTopList's draggable rows and the footer. In the list, each jump in positions gets its own
 * "--" row, and InitLoaded and RenderTopList must count these rows in the same way.
 */
using UnityEngine;

public class TopListGUI : MonoBehaviour {
    /// <summary>
    /// Public, and written back by RenderTopList on every pass so a drag persists; InitLoaded
    /// resets it to the player's own row.
    /// </summary>
    public static Vector2 scrollPosition0;
    /// <summary>
    /// The on-screen window through which the list is seen.
    /// </summary>
    private static Rect scrollViewRect;
    /// <summary>
    /// The full content size inside the scroll view, which is larger than the window when the list
    /// is long.
    /// </summary>
    private static Rect scrollRect;
    /// <summary>
    /// One tenth of the screen height; it sets each row's height and the width of each icon column.
    /// </summary>
    private static int rowHeight;
    private static GUIStyle centeredStyle;
    private static GUIStyle nameStyle;
    private static GUIStyle positionStyle;
    private static GUIStyle positionChangeStyleUp;
    private static GUIStyle positionChangeStyleDown;
    private static GUIStyle scoresStyle;
    private static GUIStyle yellowStyle;
    private static GUIStyle highlightStyle;
    
    public static void InitLoaded() {
        // Each gap in the positions draws a placeholder row (see RenderTopList), which adds to the
        // content height and, up to the player's own row, to its offset.
        int emptyRows = 0;
        int emptyRowsBeforeMe = 0;
        int priorPosition = 0;
        for (int i = 0; i < TopListManager.topList.Length; i++) {
            if (TopListManager.topList[i] == null) {
                continue;
            }
            if ((TopListManager.topList[i].positionVal - priorPosition) > 1) {
                emptyRows++;
                if (i <= TopListManager.myPositionInScrollList) {
                    emptyRowsBeforeMe++;
                }
            }
            priorPosition = TopListManager.topList[i].positionVal;
        }
        // Uses rowHeight, so Init must run first, or the content height is zero. The height is one
        // row per entry in topList and one per gap row.
        scrollRect = new Rect(20, 0, ScreenManager.width - 40, rowHeight * (TopListManager.topList.Length + emptyRows));
        // Scrolls so the player's own row starts at the top. For example, rowHeight 72, list
        // index 5 and one gap row before it give an offset of 432.
        scrollPosition0 = new Vector2(0, (TopListManager.myPositionInScrollList + emptyRowsBeforeMe) * rowHeight);
    } 
    
    public static void Init() {
        centeredStyle = new GUIStyle(MenuGUI.skin.GetStyle("Label"));
        centeredStyle.alignment = TextAnchor.MiddleCenter;
        yellowStyle = new GUIStyle(centeredStyle);
        yellowStyle.normal.textColor = Color.yellow;
        highlightStyle = new GUIStyle(centeredStyle);
        highlightStyle.normal.textColor = MenuGUI.hilightLabelColorVal;
        nameStyle = new GUIStyle(centeredStyle);
        nameStyle.normal.textColor = Color.white;
        positionStyle = new GUIStyle(centeredStyle);
        positionStyle.normal.textColor = Color.white;
        positionChangeStyleUp = new GUIStyle(centeredStyle);
        positionChangeStyleUp.normal.textColor = Color.green;
        positionChangeStyleDown = new GUIStyle(centeredStyle);
        positionChangeStyleDown.normal.textColor = Color.red;
        // Integer division, so a 720-pixel screen gives 72 and a 725-pixel one gives 72 as well.
        rowHeight = ScreenManager.height / 10;
        // The window starts 110 pixels below the header, and its height is the screen minus the
        // header, the footer and a further 260 pixels.
        scrollViewRect = new Rect(0, HeaderGUI.headerHeightVal + 110, ScreenManager.width, ScreenManager.height - HeaderGUI.headerHeightVal - FooterGUI.footerHeightVal - 260);
    }

    public static void Render() {
        HeaderGUI.Render();
        
        GUILayout.BeginArea(MenuGUI.mainAreaRectVal);
        GUILayout.Label(TopListManager.titleVal, MenuGUI.headerStyleVal);

        // Render still calls RenderTopList on an empty list, which then draws an empty scroll view
        // with zero content height.
        if (TopListManager.topList.Length == 0) {
            GUILayout.Label("No statistics");
        }

        // This expanding empty label pushes the invite button to the bottom of the main area.
        GUILayout.Label(" ", GUILayout.ExpandHeight(true));

        // The button's click result passes through SoundExtension.Play with the bleep clip, and
        // the branch runs on what Play returns.
        if (SoundExtension.Play(GUILayout.Button(new GUIContent(" Invite friends", MenuGUI.facebookIcoVal)), MenuGUI.bleep)) {
            NavigationStatistics.Click("fbFriendsInviteBtn");
            MenuManager.InviteFriends();
        }

        GUILayout.EndArea();
                
        // Drawn after EndArea, so the scroll view's rectangle is in screen coordinates rather than
        // inside the main area.
        RenderTopList();       
        
        FooterGUI.RenderBack();
    }

    public static void RenderGameOver() {       
        // While the results are loading, only the header, a fixed title and the footer are drawn.
        if (TopListManager.loadingGameOverVal) {
            RenderLoadingGameOver();
        } else {
            HeaderGUI.Render();

            GUILayout.BeginArea(MenuGUI.mainAreaRectVal);
            if (TopListManager.playerWinVal) {
                GUILayout.Label(TopListManager.titleVal, MenuGUI.headerStyleVal);
            } else {
                GUILayout.Label(TopListManager.titleVal, MenuGUI.headerStyleVal);
            }

            if (TopListManager.topList.Length == 0) {
                GUILayout.Label("No statistics");
            }
            GUILayout.EndArea();

            GUILayout.BeginArea(MenuGUI.fullWidthAreaRectVal);
            // This spacer pushes the row of stats to the bottom of the full-width area.
            GUILayout.Label(" ", GUILayout.ExpandHeight(true));
            GUILayout.BeginHorizontal();
            GUILayout.Label("XP\n" + MenuManager.playerExpointsVal + " (" + TopListManager.xpDiffLabelVal +")", MenuGUI.hilightStyleVal);
            GUILayout.Label("SCORES\n" + MenuManager.playerScoresVal + " (" + TopListManager.scoresDiffLabelVal + ")", MenuGUI.hilightStyleVal);
            GUILayout.Label("TO NEXT RANK\n" + MenuManager.playerProgressVal + "%", MenuGUI.hilightStyleVal);
            GUILayout.Label("ACCURACY\n" + MenuManager.playerAccuracyVal + "%", MenuGUI.hilightStyleVal);          
            
            GUILayout.EndHorizontal();
            GUILayout.EndArea();

            if (TopListManager.topList.Length > 0) {
                RenderTopList();                
            }

            FooterGUI.RenderNewGame();
        }
    }

    private static void RenderLoadingGameOver() {
        HeaderGUI.Render();

        GUILayout.BeginArea(MenuGUI.mainAreaRectVal);
        if (TopListManager.playerWinVal) {
            GUILayout.Label("WIN!!!", MenuGUI.headerStyleVal);
        } else {
            GUILayout.Label("YOUR RESULTS", MenuGUI.headerStyleVal);
        }        
        GUILayout.EndArea();

        FooterGUI.RenderNewGame();
    }

    private static void RenderTopList() {
        // The returned offset is stored back so that dragging carries over between frames; the
        // matching EndScrollView is at the end of this method.
        scrollPosition0 = GUIDrag.BeginScrollView(scrollViewRect, scrollPosition0, scrollRect, 0);

        int priorPosition = 0;
        int emptyRows = 0;
        // Row i is drawn at y = (i + emptyRows) * rowHeight, so a null entry still takes up its
        // index slot.
        for (var i=0; i < TopListManager.topList.Length; i++) {
            // A missing entry leaves its row empty.
            if (TopListManager.topList[i] == null) {
                continue;
            }
            // priorPosition starts at 0, so a first entry at position 1 draws no gap row, but one
            // at position 5 gets a gap row above it. With positions 1, 2, 3, 10, the entry at
            // index 3 gets a gap row at 3 * rowHeight and is itself drawn at 4 * rowHeight.
            if ((TopListManager.topList[i].positionVal - priorPosition) > 1) {
                GUI.Box(new Rect(20, (i + emptyRows) * rowHeight, ScreenManager.width - 40, rowHeight), string.Empty);
                GUILayout.BeginArea(new Rect(20, (i + emptyRows) * rowHeight, ScreenManager.width - 40, rowHeight));
                GUILayout.BeginHorizontal();
                // The gap row uses the same column widths as a real row, so the columns stay lined
                // up.
                GUILayout.Label(string.Empty, centeredStyle, GUILayout.Width(rowHeight), GUILayout.Height(rowHeight)); // icon
                GUILayout.Label("--", centeredStyle, GUILayout.Width(100), GUILayout.Height(rowHeight)); // position                
                GUILayout.Label(string.Empty, GUILayout.Width(rowHeight), GUILayout.Height(rowHeight)); // up
                GUILayout.Label(string.Empty, GUILayout.Width(100), GUILayout.Height(rowHeight)); // number                
                GUILayout.Label(string.Empty, GUILayout.Width(rowHeight), GUILayout.Height(rowHeight)); // icon
                GUILayout.Label("-----------------------", centeredStyle, GUILayout.ExpandWidth(true), GUILayout.Height(rowHeight)); // name
                GUILayout.Label(string.Empty, GUILayout.Width(rowHeight), GUILayout.Height(rowHeight)); // icon
                GUILayout.Label("--", GUILayout.Width(150), GUILayout.Height(rowHeight)); // scores
                GUILayout.EndHorizontal();
                GUILayout.EndArea();

                // Counted after the gap row is drawn, so this entry and every later one move down
                // by one row.
                emptyRows++;
            }            
            
            // Position and avatar
            GUI.Box(new Rect(20, (i + emptyRows) * rowHeight, ScreenManager.width - 40, rowHeight), string.Empty);
            GUILayout.BeginArea(new Rect(20, (i + emptyRows) * rowHeight, ScreenManager.width - 40, rowHeight));
            GUILayout.BeginHorizontal();
            // Positions 1 to 3 get the top-3 icon and 4 to 10 the top-10 icon; any other position
            // gets a blank label of the same width, which keeps the columns aligned.
            if (TopListManager.topList[i].positionVal < 4) {
                GUILayout.Label(MenuGUI.top3IcoVal, centeredStyle, GUILayout.Width(rowHeight), GUILayout.Height(rowHeight));
            } else if (TopListManager.topList[i].positionVal < 11) {
                GUILayout.Label(MenuGUI.top10IcoVal, centeredStyle, GUILayout.Width(rowHeight), GUILayout.Height(rowHeight));
            } else {
                GUILayout.Label(string.Empty, centeredStyle, GUILayout.Width(rowHeight), GUILayout.Height(rowHeight));
            }
            
            GUILayout.Label(TopListManager.topList[i].positionVal.ToString(), positionStyle, GUILayout.Width(100), GUILayout.Height(rowHeight)); // position
            
            // A change of zero draws two blank labels of the same widths. A negative change prints
            // its own minus sign, and a positive one gets a "+" added.
            if (TopListManager.topList[i].poschangeVal != 0) {                
                if (TopListManager.topList[i].poschangeVal > 0) {
                    GUILayout.Label(MenuGUI.upArrowVal, GUILayout.Width(rowHeight), GUILayout.Height(rowHeight));
                    GUILayout.Label("+" + TopListManager.topList[i].poschangeVal.ToString(), positionChangeStyleUp, GUILayout.Width(100), GUILayout.Height(rowHeight)); // number                    
                } else {
                    GUILayout.Label(MenuGUI.downArrowVal, GUILayout.Width(rowHeight), GUILayout.Height(rowHeight));
                    GUILayout.Label(TopListManager.topList[i].poschangeVal.ToString(), positionChangeStyleDown, GUILayout.Width(100), GUILayout.Height(rowHeight)); // number                    
                }
            } else {
                GUILayout.Label(string.Empty, GUILayout.Width(rowHeight), GUILayout.Height(rowHeight)); // up
                GUILayout.Label(string.Empty, GUILayout.Width(100), GUILayout.Height(rowHeight)); // number
            }

            // The key joins "avatar" with the avatar value, so avatar 3 gives "avatar3"; the
            // Hashtable indexer returns null if ImageLoader has not stored that image yet.
            GUILayout.Label((Texture2D)ImageLoader.textures["avatar" + TopListManager.topList[i].avatarVal], GUILayout.Width(rowHeight), GUILayout.Height(rowHeight)); // avatar
                        
            // The player's own row is picked by its list index and gets the highlight colour; both
            // branches open that player's web page by name.
            if (i == TopListManager.myPositionInScrollList) {
                if (SoundExtension.Play(GUILayout.Button(TopListManager.topList[i].nameVal, highlightStyle, GUILayout.ExpandWidth(true), GUILayout.Height(rowHeight)), MenuGUI.bleep)) { // name
                    TopListManager.OpenPlayerWebPage(TopListManager.topList[i].nameVal);
                }
            } else {
                if (SoundExtension.Play(GUILayout.Button(TopListManager.topList[i].nameVal, nameStyle, GUILayout.ExpandWidth(true), GUILayout.Height(rowHeight)), MenuGUI.bleep)) { // name
                    TopListManager.OpenPlayerWebPage(TopListManager.topList[i].nameVal);
                }
            }

            // As with the avatar, the key joins "rank" with the rank value and gives null until
            // the image is loaded.
            GUILayout.Label((Texture2D) ImageLoader.textures["rank" + TopListManager.topList[i].rankVal], centeredStyle, GUILayout.Width(rowHeight), GUILayout.Height(rowHeight)); // rank
            GUILayout.Label(TopListManager.topList[i].scoresVal, centeredStyle, GUILayout.Width(150), GUILayout.Height(rowHeight)); // scores
            
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
            // This is updated only for non-null entries, so the check for a jump compares each
            // entry with the last one that was drawn.
            priorPosition = TopListManager.topList[i].positionVal;
        }

        GUIDrag.EndScrollView();
        
    }
}
