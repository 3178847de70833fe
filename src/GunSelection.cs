/*
 * Shows a horizontally scrolling row of gun previews that the player drags or steps through with
 * arrow buttons, then buys or confirms one. Awake collects each gun's menu prefab from the
 * GameManager on codeGame, keyed by its index. Enabling the component builds the row with items 20
 * units apart, shading guns the player can't use yet and starting at the saved gun. render and
 * renderSelectionArrowsButtons must be called from a GUI pass; they move and snap the row, offer a
 * purchase for a locked gun, and on OK save the choice.
 */
using System;
using System.Collections;
using UnityEngine;

public class GunSelection : MonoBehaviour
{
  private AudioClip buttonClip;
  public GameObject mainCamera;
  public GameObject codeGame;
  private MainMenu mainMenu;
  /// <summary>
  /// Maps a gun index to its menu preview prefab; the index also selects the entry in
  /// RocketConfigParams.weaponsVal.
  /// </summary>
  private Hashtable prefabsList;
  private GameObject itemsGroup;
  private GameObject previewModel;
  private float touchDeltaPositionX;
  private Vector3 newPos;
  /// <summary>
  /// Index of the gun centred in view.
  /// </summary>
  private int currentNum;
  private int prevNum;
  public NetworkController networkController;
  public Vector3 previewPosition = new Vector3(0.0f, 60f, 1.3f);
  public Quaternion previewRotation = new Quaternion(0.0f, 1f, 0.0f, 0.0f);
  private float speed = 0.05f;
  /// <summary>
  /// True while dragging; false lets render ease the row to the nearest slot.
  /// </summary>
  private bool drop = true;

  private void Awake()
  {
    // MainMenu must be on the same GameObject; the click sound, GUI styles and purchase window
    // come from it.
    this.mainMenu = this.GetComponent<MainMenu>();
    this.buttonClip = this.mainMenu.buttonClip;
    // codeGame has to be assigned before Awake runs, because the gun list is read from its
    // GameManager here.
    GameObject[] guns = this.codeGame.GetComponent<GameManager>().guns;
    this.prefabsList = new Hashtable();
    int gunIndex = 0;
    foreach (GameObject gun in guns)
    {
      // Stores the GunFire menuPrefab, not the gun itself, so the previews use their own menu
      // models.
      this.prefabsList.Add(gunIndex, gun.GetComponent<GunFire>().menuPrefab);
      ++gunIndex;
    }
  }

  private void initGroup()
  {
    this.itemsGroup = new GameObject("guns");
    this.itemsGroup.transform.position = this.previewPosition;
    int slot = 0;
    foreach (DictionaryEntry prefabs in this.prefabsList)
    {
      // The Hashtable enumerates in no fixed order, so each slot takes the gun under the same key.
      GameObject menuPrefab = (GameObject) this.prefabsList[slot];
      // Gun n sits 20 × n units right of previewPosition.
      this.previewModel = UnityEngine.Object.Instantiate(menuPrefab, this.previewPosition + new Vector3(20 * slot, 0.0f, 0.0f), this.previewRotation) as GameObject;
      this.previewModel.transform.parent = this.itemsGroup.transform;
      // A gun is locked only when the rank is too low and it has not been bought; either one
      // unlocks it.
      if (PlayerController.myProfile.rank < RocketConfigParams.weaponsVal[slot].minrankVal && !PlayerController.myProfile.isPurchased(RocketConfigParams.weaponsVal[slot].idVal))
        this.previewModel.renderer.material.shader = Shader.Find("Transparent/Diffuse");
      // Gun ids start at 201, so id 202 selects index 1; with no match currentNum keeps its
      // previous value.
      if (slot == PlayerController.myProfile.gunId - 201)
        this.currentNum = slot;
      ++slot;
    }
    // Shifts the row so the selected gun sits on previewPosition, e.g. index 1 moves it by -20.
    this.itemsGroup.transform.position = this.itemsGroup.transform.position + new Vector3(-20 * this.currentNum, 0.0f, 0.0f);
  }

  private void OnEnable()
  {
    // Runs on each enable, so lock shading is recomputed whenever the screen opens.
    this.initGroup();
  }

  public void render()
  {
    // A gun that is usable by rank or purchase shows its name and description; otherwise the rank
    // needed and the buy option are shown.
    if (PlayerController.myProfile.rank >= RocketConfigParams.weaponsVal[this.currentNum].minrankVal || PlayerController.myProfile.isPurchased(RocketConfigParams.weaponsVal[this.currentNum].idVal))
    {
      GUILayout.Label(RocketConfigParams.weaponsVal[this.currentNum].nameVal, this.mainMenu.headerGUIStyle, new GUILayoutOption[0]);
      GUILayout.Label(RocketConfigParams.weaponsVal[this.currentNum].descriptionVal, this.mainMenu.blueCenteredStyle, new GUILayoutOption[0]);
    }
    else
      GUILayout.Label("Weapon not available yet\nYou need to reach rank " + RocketConfigParams.weaponsVal[this.currentNum].minrankVal + " or buy", this.mainMenu.redCenteredStyle, new GUILayoutOption[0]);
    // Each moved touch drags the row by delta × speed and suspends snapping.
    if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
    {
      this.drop = true;
      this.touchDeltaPositionX = Input.GetTouch(0).deltaPosition.x;
      this.itemsGroup.transform.Translate(Vector3.right * this.touchDeltaPositionX * this.speed, Space.World);
    }
    // Releasing the touch lets snapping begin.
    if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
      this.drop = false;
    if (!this.drop)
    {
      this.prevNum = this.currentNum;
      // The row sits at x = -20 × index, so index = -round(x / 20). For example, x = -47 gives
      // index 2, which eases to x = -40.
      this.currentNum = (int) -Mathf.Round(this.itemsGroup.transform.position.x / 20f);
      this.newPos = this.previewPosition - new Vector3(20 * this.currentNum, 0.0f, 0.0f);
      // Outside the row's ends the row eases back to the first or last gun and the selection is
      // restored.
      if (this.currentNum < 0)
      {
        this.itemsGroup.transform.position = Vector3.Lerp(this.itemsGroup.transform.position, this.previewPosition, Time.deltaTime * 10f);
        this.currentNum = this.prevNum;
      }
      else if (this.currentNum > this.prefabsList.Count - 1)
      {
        this.itemsGroup.transform.position = Vector3.Lerp(this.itemsGroup.transform.position, this.previewPosition - new Vector3(20 * (this.prefabsList.Count - 1), 0.0f, 0.0f), Time.deltaTime * 10f);
        this.currentNum = this.prevNum;
      }
      else
        this.itemsGroup.transform.position = Vector3.Lerp(this.itemsGroup.transform.position, this.newPos, Time.deltaTime * 10f);
    }
    // Eases the camera toward its viewing spot while a row exists.
    if (this.itemsGroup)
      this.mainCamera.transform.position = Vector3.Lerp(this.mainCamera.transform.position, new Vector3(0.0f, 70f, 0.0f), Time.deltaTime * 10f);
    GUILayout.Label(" ", new GUILayoutOption[1]
    {
      GUILayout.ExpandHeight(true)
    });
    // BUY appears only for a locked gun and opens the purchase window with that gun's price and
    // id.
    if (PlayerController.myProfile.rank < RocketConfigParams.weaponsVal[this.currentNum].minrankVal && !PlayerController.myProfile.isPurchased(RocketConfigParams.weaponsVal[this.currentNum].idVal) && SoundExtension.Play(GUILayout.Button("BUY (" + RocketConfigParams.weaponsVal[this.currentNum].priceVal + " coins)", new GUILayoutOption[0]), this.buttonClip))
      this.mainMenu.window.showWindowBuy(RocketConfigParams.weaponsVal[this.currentNum].priceVal, RocketConfigParams.weaponsVal[this.currentNum].idVal);
    // OK or Escape switches the menu, destroys the row and sends the profile; OnEnable rebuilds
    // the row next time.
    if (SoundExtension.Play(GUILayout.Button("OK", new GUILayoutOption[0]), this.buttonClip) || Input.GetKey("escape"))
    {
      this.mainMenu.menuStatusCode = 18;
      UnityEngine.Object.Destroy(this.itemsGroup);
      // The chosen gun is saved only if usable; otherwise the previous gunId stays.
      if (PlayerController.myProfile.rank >= RocketConfigParams.weaponsVal[this.currentNum].minrankVal || PlayerController.myProfile.isPurchased(RocketConfigParams.weaponsVal[this.currentNum].idVal))
        PlayerController.myProfile.gunId = this.currentNum + 201;
      this.networkController.updatePlayerGameProfile();
      this.enabled = false;
    }
  }

  public void refreshGroup()
  {
    // Rebuilds the row, for example so shading and BUY follow a completed purchase.
    UnityEngine.Object.Destroy(this.itemsGroup);
    this.initGroup();
  }

  public void renderSelectionArrowsButtons()
  {
    if (SoundExtension.Play(GUI.Button(new Rect(Screen.width - 128, Screen.height / 2 - 62, 128f, 128f), string.Empty, this.mainMenu.rightArrowBtnStyle), this.buttonClip))
    {
      // Each arrow press moves the row 21 units, just past one slot, then snapping settles on the
      // adjacent gun.
      this.touchDeltaPositionX = -420f;
      this.itemsGroup.transform.Translate(Vector3.right * this.touchDeltaPositionX * this.speed, Space.World);
      this.drop = false;
    }
    if (SoundExtension.Play(GUI.Button(new Rect(0.0f, Screen.height / 2 - 62, 128f, 128f), string.Empty, this.mainMenu.leftArrowBtnStyle), this.buttonClip))
    {
      this.touchDeltaPositionX = 420f;
      this.itemsGroup.transform.Translate(Vector3.right * this.touchDeltaPositionX * this.speed, Space.World);
      this.drop = false;
    }
  }
}
