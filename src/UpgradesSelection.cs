/*
 * Shows perks as a horizontal carousel of 3D previews that the player swipes or steps through.
 * Awake copies the game manager's upgrade prefabs into an index-keyed table, and each enable
 * instantiates them 20 units apart under a new parent object. render, called from outside during
 * GUI drawing, draws the current perk's name or lock notice, moves the group by touch, snaps it to
 * the nearest slot after release, and offers buy and OK. The slot index also indexes the config
 * perk list, so that list needs an entry for every prefab.
 */
using UnityEngine;
using System.Collections;

public class UpgradesSelection : MonoBehaviour {
	
	public Vector3 previewPosition=new Vector3(0,60,1.3f);
	public Quaternion previewRotation=new Quaternion(0,1,0,0);

	private AudioClip buttonClip;

	public GameObject mainCamera;
	public GameObject codeGame;

	private MainMenu mainMenu;
	
	/// <summary>
	/// Keys 0 to n-1 follow the order of the GameManager array; Count bounds the snapping range in
	/// render.
	/// </summary>
	private Hashtable prefabsList;
	
	private GameObject itemsGroup;
	private GameObject previewModel;
	private float speed=0.05f;
	private float touchDeltaPositionX;
	
	private Vector3 newPos;
	private int currentNum=0;
	private int prevNum=0;
	/// <summary>
	/// Starts true, so no snapping happens until a touch ends or an arrow is pressed; a new drag
	/// sets it back to true.
	/// </summary>
	private bool drop=true;
	
	
	void Awake() {
		mainMenu=GetComponent<MainMenu> ();
		buttonClip=mainMenu.buttonClip;
		
		GameObject[] upgrades=codeGame.GetComponent<GameManager>().upgrades;
		prefabsList=new Hashtable();
		int i=0;
		foreach (GameObject upgr in upgrades)
		{
			prefabsList.Add(i,upgr);
			i++;
		}
		
		
	} // end Awake
	
	/// <summary>
	/// Places a fresh parent at previewPosition with item i offset 20*i on X, then resets to slot
	/// 0, so the final shift is zero.
	/// </summary>
	private void initGroup() {
		itemsGroup=new GameObject("upgrades");
		itemsGroup.transform.position=previewPosition;
		int i=0;
		foreach (DictionaryEntry item in prefabsList) {
			// The Hashtable enumerates in no fixed order, so slot i takes the item of key i.
			GameObject gameItem=(GameObject)prefabsList[i];
			previewModel=Instantiate(gameItem,previewPosition+new Vector3(20*i,0,0),previewRotation) as GameObject;
			previewModel.transform.parent=itemsGroup.transform;
			i++;
		}
		currentNum=0;
		itemsGroup.transform.position=itemsGroup.transform.position+new Vector3(-20*currentNum,0,0);
	}
	
	void OnEnable() {
		initGroup();
	}
	
	public void render() {
		
		if (PlayerController.myProfile.rank>=RocketConfigParams.perksVal[currentNum].minrankVal || PlayerController.myProfile.isPurchased(RocketConfigParams.perksVal[currentNum].idVal))
			GUILayout.Label (RocketConfigParams.perksVal[currentNum].nameVal, mainMenu.headerGUIStyle);
		else
			GUILayout.Label ("Perk not available yet\nYou need to reach rank "+RocketConfigParams.perksVal[currentNum].minrankVal+" or buy", mainMenu.redCenteredStyle);
		
		
		// A drag moves the group by the finger's X delta times speed, so a 100-pixel swipe moves
		// it 5 units.
		if (Input.touchCount>0 ) {
			if (Input.GetTouch(0).phase==TouchPhase.Moved) {
				drop=true;
				touchDeltaPositionX=Input.GetTouch(0).deltaPosition.x;
				itemsGroup.transform.Translate(Vector3.right * touchDeltaPositionX * speed, Space.World);
			}
		}
		
		if (Input.touchCount>0 ) {
			if (Input.GetTouch(0).phase==TouchPhase.Ended) {
				drop=false;
			}
		}
		
		
		if (!drop) {
			prevNum=currentNum;
			// Nearest slot from the group's X. Items sit 20 apart, so with the default preview X
			// of 0, an X of -45 gives -2.25, which rounds to -2 and becomes slot 2.
			currentNum=(int)-Mathf.Round(itemsGroup.transform.position.x/20);
			newPos=previewPosition-new Vector3(20*currentNum,0,0);
			// Past either end, the group eases back to the first or last slot and the index keeps
			// its previous value.
			if ( currentNum<0 ) {	
				itemsGroup.transform.position = Vector3.Lerp (itemsGroup.transform.position,previewPosition,Time.deltaTime*10);
				currentNum=prevNum;
			} else if (currentNum>prefabsList.Count-1) {
				itemsGroup.transform.position = Vector3.Lerp (itemsGroup.transform.position,previewPosition-new Vector3(20*(prefabsList.Count-1),0,0),Time.deltaTime*10);
				currentNum=prevNum;
			} else {
				// A factor of ten times the frame time eases the group toward the slot over
				// several frames instead of jumping.
				itemsGroup.transform.position = Vector3.Lerp (itemsGroup.transform.position,newPos,Time.deltaTime*10);
			}
		}
		// While the group exists, the camera eases toward (0,70,0) above the previews.
		if (itemsGroup) {
			mainCamera.transform.position=Vector3.Lerp(mainCamera.transform.position, new Vector3(0,70,0), Time.deltaTime*10);
		}
		
		
		GUILayout.Label (" ", GUILayout.ExpandHeight (true));
		
		// Buy appears only under the same lock condition as the header: rank below the minimum and
		// the perk not purchased.
		if (PlayerController.myProfile.rank<RocketConfigParams.perksVal[currentNum].minrankVal && !PlayerController.myProfile.isPurchased(RocketConfigParams.perksVal[currentNum].idVal))
			if (SoundExtension.Play(GUILayout.Button ("BUY ("+RocketConfigParams.perksVal[currentNum].priceVal+" coins)"), buttonClip))
				mainMenu.window.showWindowBuy(RocketConfigParams.perksVal[currentNum].priceVal,RocketConfigParams.perksVal[currentNum].idVal);
		
		// OK or Escape returns the menu to status 18 and destroys the previews; OnEnable rebuilds
		// them next time.
		if(SoundExtension.Play(GUILayout.Button("OK"), buttonClip) || Input.GetKey(KeyCode.Escape)) {
			mainMenu.menuStatusCode=18;
			Destroy(itemsGroup);
			enabled=false;
		}
	
	} // end render
	
	/// <summary>
	/// Rebuilds the previews after a purchase; the index goes back to 0.
	/// </summary>
	public void refreshGroup() {
		Destroy(itemsGroup);
		initGroup();
	}
	
	public void renderSelectionArrowsButtons() {
		if(SoundExtension.Play(GUI.Button(new Rect (Screen.width-128, Screen.height/2-62,128,128), string.Empty, mainMenu.rightArrowBtnStyle), buttonClip)) {
			// An arrow shifts the group by 420 times 0.05, which is 21 units, a little over one
			// slot. Clearing drop lets render snap it to the next slot.
			touchDeltaPositionX=-420;
			itemsGroup.transform.Translate(Vector3.right * touchDeltaPositionX * speed, Space.World);
			drop=false;
		}
		
		if(SoundExtension.Play(GUI.Button(new Rect (0, Screen.height/2-62,128,128), string.Empty, mainMenu.leftArrowBtnStyle), buttonClip)) {
			touchDeltaPositionX=420;
			itemsGroup.transform.Translate(Vector3.right * touchDeltaPositionX * speed, Space.World);
			drop=false;
		}
	} // end renderSelectionArrowsButtons

} // end UpgradesSelection
