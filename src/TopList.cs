/*
 * Shows a ranking list and the menu's navigation buttons. Start builds label styles and layout
 * rectangles sized for phone or tablet screens, and requests the arrow icons. TopListLoaded
 * receives the server's XML, parses the player rows, queues avatar and rank image downloads into a
 * shared texture table, and marks the list loaded. OnGUI draws rows only after that, inside a
 * drag-scrolled view, while Update feeds drag input to the scroll offset and handles Escape. Each
 * button hands control back to the main menu by setting its status code and disabling this
 * component.
 */
using UnityEngine;
using System.Collections;

public class TopList : MonoBehaviour {
	
	/// <summary>
	/// Drag-scroll helper: Update advances the scroll offset every frame, and OnGUI wraps the rows
	/// in its scroll view.
	/// </summary>
	public GUIDrag GUIDrag;
	public GUISkin skin;
	
	private Vector2 scrollPosition0 = Vector2.zero;
	
	private GUIStyle centeredStyle;
	private GUIStyle nameStyle;
	private GUIStyle positionStyle;
	private GUIStyle positionChangeStyle;
	private GUIStyle scoresStyle;
	private GUIStyle yellowStyle;
	/// <summary>
	/// Textures keyed by "arrowUp", "arrowDown", "avatar" plus id and "rank" plus rank. LoadImage
	/// fills it asynchronously, so OnGUI can find a key missing until its download finishes.
	/// </summary>
	private Hashtable textures=new Hashtable();
	private int rowHeight;
	private Rect scrollWrapRect;
	private Rect scrollRect;
	private Rect messageRect;
	private Rect boxRect;
	private MainMenu mainMenu;
		
	/// <summary>
	/// Gates all list drawing in OnGUI; it becomes true only at the end of a successful
	/// TopListLoaded.
	/// </summary>
	private bool loaded=false;
	
	private TopListItem[] topList;
	/// <summary>
	/// Row of the local player; it stays 0 when the name is not found, which highlights the first
	/// row.
	/// </summary>
	private int myPositionInScrollList=0;
	private int footerSpace=0;
	/// <summary>
	/// Rank change since the menu's previous rank: a positive value shows the hangar message, and a
	/// negative value shows the advice message.
	/// </summary>
	private int rankDiff;
	
	private int numofplayers;
	
	void Awake() {
		mainMenu=GetComponent<MainMenu> ();
	}
	
	void Start () {
		loaded=false;
		centeredStyle=new GUIStyle (skin.GetStyle("Label"));
		centeredStyle.alignment=TextAnchor.MiddleCenter;

		yellowStyle=new GUIStyle(centeredStyle);
		yellowStyle.normal.textColor=Color.yellow;
		// Default row height is 60. Phones get 50 at widths up to 854 and 80 above that; tablets
		// keep 60 unless the width is at most 854.
		rowHeight=60;
		
		if (!PlayerController.isTablet()) {
			if (Screen.width<=854) {
				rowHeight=50;
				centeredStyle.fontSize=14;
			}
			else {
				rowHeight=80;
				centeredStyle.fontSize=28;
			}
		}
		else {
			if (Screen.width<=854) {
				rowHeight=50;
				centeredStyle.fontSize=14;
			}
		}
		
		nameStyle=new GUIStyle(centeredStyle);
		nameStyle.normal.textColor=Color.white;
		
		positionStyle=new GUIStyle(centeredStyle);
		positionStyle.normal.textColor=Color.white;
		
		positionChangeStyle=new GUIStyle(centeredStyle);
		positionChangeStyle.normal.textColor=Color.green;
		
		StartCoroutine(LoadImage("http://findicons.com/files/icons/1609/ose_png/256/arrow_up.png","arrowUp"));
		StartCoroutine(LoadImage("http://findicons.com/files/icons/1609/ose_png/256/arrow_down.png","arrowDown"));
		
		// Box and scroll area leave room for the menu footer: on an 800x480 screen with a 60-pixel
		// footer, the box is 270 tall and the scroll area starts 40 pixels lower and is 230 tall.
		boxRect=new Rect(10,110,Screen.width-20,Screen.height-mainMenu.footerSpace-150);
		scrollWrapRect=new Rect(10,150,Screen.width-20,Screen.height-mainMenu.footerSpace-190);
		scrollRect=new Rect(20,0,Screen.width-40, rowHeight*numofplayers);
		// Message strip: the 30 pixels just above the footer.
		messageRect=new Rect(10,Screen.height-mainMenu.footerSpace-30,Screen.width-20, 30);
		
	} // end Start
	
	/// <summary>
	/// Callback for the ranking request. On failure nothing changes and the list stays hidden. On
	/// success the XML is narrowed first to the rankingdata content and then to the playerslist
	/// content before rows are read.
	/// </summary>
	public void TopListLoaded(bool result, string message, string xml) {
		if (result) {
			//get content of 'Rankingdata'
			xml=RocketCommonUtils.getContentOfTag(xml, "rankingdata");
			//get content of 'playerslist'
			xml=RocketCommonUtils.getContentOfTag(xml, "playerslist");
			
			
			// short.Parse throws if the count is not numeric text, which ends the callback before
			// loaded is set.
			numofplayers=short.Parse(RocketCommonUtils.getContentOfTag(xml, "numofplayers"));
			topList=new TopListItem[numofplayers];
			// Start ran before the count was known, so the content height is set here.
			scrollRect=new Rect(20,0,Screen.width-40, rowHeight*numofplayers);
			// Rows are tagged playerdata1 to playerdataN, so i starts at 1 and is shifted down by
			// one for the array slot; a missing tag leaves that slot null.
			for(int i=1;i<=numofplayers;i++)
			{
				string key="playerdata"+i.ToString();
				string data=RocketCommonUtils.getContentOfTag(xml, key);
				if (data!=null)
				{
					// poschange is optional and defaults to 0, meaning no arrow; position is
					// required and parsed the same way.
					int poschange=0;
					
					string poschangeString=RocketCommonUtils.getContentOfTag(data, "poschange");
					if (poschangeString!=null)
						poschange=short.Parse(poschangeString);
					
						
					TopListItem listItem=new TopListItem(RocketCommonUtils.getContentOfTag(data, "plname"), RocketCommonUtils.getContentOfTag(data, "weekscores"), RocketCommonUtils.getContentOfTag(data, "rank"), RocketCommonUtils.getContentOfTag(data, "avatarid"),short.Parse(RocketCommonUtils.getContentOfTag(data, "position")),poschange);
					
					topList[i-1]=listItem;
					
					// Each avatar or rank image already in the table is skipped. Downloads still
					// running are not yet in it, so repeats in one reply can start two requests,
					// and LoadImage keeps whichever finishes first.
					if (!textures.ContainsKey("avatar"+listItem.avatarVal))
						StartCoroutine(LoadImage(RocketConfigParams.siteUrlVal+"/img/avatars/"+listItem.avatarVal+".jpg","avatar"+listItem.avatarVal));
					
					if (!textures.ContainsKey("rank"+listItem.rankVal))
						StartCoroutine(LoadImage(RocketConfigParams.siteUrlVal+"/img/ranks/"+listItem.rankVal+"-small.png","rank"+listItem.rankVal));
					
					// The local player's row is found by display name; if several rows match, the
					// last one wins.
					if (listItem.nameVal==PlayerController.myProfile.name)
						myPositionInScrollList=i-1;
				}
			}
			// Scrolls so the local player's row is at the top: row 12 at a height of 60 gives an
			// offset of 720.
			scrollPosition0=new Vector2(0,myPositionInScrollList*rowHeight);
			rankDiff=PlayerController.myProfile.rank-mainMenu.prevRank;
			
			loaded=true;
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// Runs every frame, even before loading, so drags move the same offset that OnGUI passes
		// to the scroll view.
		scrollPosition0=GUIDrag.Update(scrollPosition0, 0);
		
		if (Input.GetKey(KeyCode.Escape))
			Back();
	} // end Update
	
	/// <summary>
	/// Downloads one image and stores its texture under key unless that key is already present.
	/// </summary>
	private IEnumerator LoadImage(string url, string key)
	{
		WWW www=new WWW(url);
		yield return www;
		
		if (!textures.ContainsKey(key))
			textures.Add(key, www.texture);
	}
	
	void OnGUI () {
		GUI.skin=skin;
		
		if (loaded) {
			GUI.Box (boxRect, "3 days to end of competiotion");
		
			scrollPosition0=GUIDrag.BeginScrollView(scrollWrapRect, scrollPosition0, scrollRect, 0);
			
			for (int i=0;i<numofplayers;i++)
			{
				// An absent entry leaves its row empty.
				if (topList[i]==null)
					continue;
				// Each row is an area placed at i times rowHeight inside the scroll content, with
				// its cells laid out left to right.
				GUILayout.BeginArea(new Rect(20, (i)*rowHeight, Screen.width-40, rowHeight));
				GUILayout.BeginHorizontal();
					
					GUILayout.Label (topList[i].positionVal.ToString(), positionStyle, GUILayout.Width (40), GUILayout.Height (rowHeight));
					
					// The change column is always 70 plus rowHeight wide: either an arrow and a
					// signed number, or an empty spacer of the same width, so the columns stay
					// aligned.
					if (topList[i].poschangeVal!=0) {
						if (topList[i].poschangeVal>0) {
							GUILayout.Label ((Texture2D)textures["arrowUp"], GUILayout.Width(rowHeight), GUILayout.Height (rowHeight));							
							GUILayout.Label ("+"+topList[i].poschangeVal, positionChangeStyle, GUILayout.Width(70), GUILayout.Height (rowHeight));
						}
						else {
							GUILayout.Label ((Texture2D)textures["arrowDown"], GUILayout.Width(rowHeight), GUILayout.Height (rowHeight));
							GUILayout.Label ("-"+Mathf.Abs(topList[i].poschangeVal), positionChangeStyle, GUILayout.Width(70), GUILayout.Height (rowHeight));
						}
					}
					else
						GUILayout.Label (string.Empty, GUILayout.Width (70+rowHeight), GUILayout.Height (rowHeight));
					
					GUILayout.Label ((Texture2D)textures["avatar"+topList[i].avatarVal], GUILayout.Width(rowHeight), GUILayout.Height (rowHeight));
					
					// The local player's name is drawn in yellow. Either button opens that
					// player's site page, with the name URL-escaped.
					if (i==myPositionInScrollList)
					{
						if(SoundExtension.Play(GUILayout.Button(topList[i].nameVal, yellowStyle, GUILayout.ExpandWidth (true), GUILayout.Height (rowHeight)), mainMenu.buttonClip))
							mainMenu.OpenUrl(RocketConfigParams.siteUrlVal+"/player.html?name="+WWW.EscapeURL(topList[i].nameVal));
					}
					else
					{
						if(SoundExtension.Play(GUILayout.Button(topList[i].nameVal, nameStyle, GUILayout.ExpandWidth (true), GUILayout.Height (rowHeight)), mainMenu.buttonClip))
							mainMenu.OpenUrl(RocketConfigParams.siteUrlVal+"/player.html?name="+WWW.EscapeURL(topList[i].nameVal));
					}
						
					GUILayout.Label ((Texture2D)textures["rank"+topList[i].rankVal], centeredStyle, GUILayout.Width (rowHeight), GUILayout.Height (rowHeight));
					GUILayout.Label (topList[i].scoresVal, centeredStyle, GUILayout.Width(100), GUILayout.Height (rowHeight));
				
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
			}
			GUIDrag.EndScrollView();
			
			// A message shows when the rank rose, or when it fell or the player has zero score;
			// otherwise the strip stays empty.
			if (rankDiff>0)
				GUI.Label(messageRect, "New ships and weapon is available in hangar!", yellowStyle);
			else
			 	if (rankDiff<0 || PlayerController.myProfile.scoresVal==0)
					GUI.Label(messageRect, "Try to buy more powerful ship or weapon for best battle results!", centeredStyle);

		}
		
		
		
		// Drawn whether or not the list has loaded. Outside friends mode, New game sets status 8
		// and asks Photon for a random room whose type property is "all", capped by the configured
		// player count. In every case the component is disabled.
		if(SoundExtension.Play(GUI.Button(mainMenu.newGameBtnRect, "New game"), mainMenu.buttonClip)) {
			if (!mainMenu.playerWin)
				mainMenu.musicController.playClip(mainMenu.musicController.menu);
			if (mainMenu.playWithFriendsMode)
			{
			}
			else
			{
				mainMenu.menuStatusCode=8;
				NetworkController.expectedCustomRoomProperties=new ExitGames.Client.Photon.Hashtable()
			            {
							{"type", "all"}
			            };
				
				PhotonNetwork.JoinRandomRoom(NetworkController.expectedCustomRoomProperties, RocketConfigParams.maxNumPlayersInGameVal);
			}
			enabled=false;
		}
		
		// Hangar restarts the menu music and switches the menu to status 18.
		if(SoundExtension.Play(GUI.Button(mainMenu.hangarBtnRect, "Hangar"), mainMenu.buttonClip)) {
			mainMenu.musicController.playClip(mainMenu.musicController.menu);
			mainMenu.menuStatusCode=18;
			enabled=false;
		}
		
		if(SoundExtension.Play(GUI.Button(mainMenu.smallBackBtnRect, "<"), mainMenu.buttonClip)) {
			Back();
		}
	}
	
	
	
	/// <summary>
	/// Shared by the back button and Escape: it restores the menu music and returns the main menu
	/// to status 0.
	/// </summary>
	private void Back() {
		mainMenu.musicController.playClip(mainMenu.musicController.menu);
		mainMenu.menuStatusCode=0;
		enabled=false;
	} 
	
} // end TopList
