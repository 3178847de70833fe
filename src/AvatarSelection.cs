/*
 * Shows a horizontally scrolling row of avatar previews that the player drags or steps through
 * with arrow buttons, then confirms one as their avatar. Enabling the component builds the row
 * from the avatar profile list: one item per avatar, 20 units apart, each textured from a
 * downloaded image. The row starts shifted so the saved avatar is in view. render and
 * renderSelectionArrowsButtons must be called from a GUI pass; they move the row, snap it to the
 * nearest item once input stops, and on OK save the choice and disable the component.
 */
using System;
using System.Collections;
using UnityEngine;

public class AvatarSelection : MonoBehaviour
{
  private AudioClip buttonClip;
  private MainMenu mainMenu;
  /// <summary>
  /// Maps a zero-based avatar index to the prefab used for that slot; it is filled once and reused
  /// on later enables.
  /// </summary>
  private Hashtable prefabsList;
  private GameObject itemsGroup;
  private GameObject previewModel;
  /// <summary>
  /// Horizontal drag amount applied to the row; the arrow buttons overwrite it with a fixed step.
  /// </summary>
  private float touchDeltaPositionX;
  private Vector3 newPos;
  /// <summary>
  /// Index of the avatar centred in view; it also indexes RocketConfigParams.avatarsVal directly.
  /// </summary>
  private int currentNum;
  private int prevNum;
  public GameObject mainCamera;
  public GameObject codeGame;
  public NetworkController networkController;
  public Vector3 previewPosition = new Vector3(0f, 60f, 1.3f);
  public Quaternion previewRotation = new Quaternion(0f, 1f, 0f, 0f);
  public GameObject avatar;
  /// <summary>
  /// Converts touch or arrow deltas into world units; 420 × 0.05 = 21 units, just over one 20-unit
  /// slot.
  /// </summary>
  private float speed = 0.05f;
  /// <summary>
  /// True while a finger is dragging the row; false makes render ease the row toward the nearest
  /// slot on each call.
  /// </summary>
  private bool drop = true;

  private void Awake()
  {
    // MainMenu must be on the same GameObject; the click sound and all GUI styles come from it.
    this.mainMenu = this.GetComponent<MainMenu>();
    this.buttonClip = this.mainMenu.buttonClip;
    this.prefabsList = new Hashtable();
  }

  private IEnumerator LoadAvatarImage(string url, GameObject avatarItem)
  {
    // Waits for the download to finish before putting the texture on that one item's material.
    WWW www = new WWW(url);
    yield return www;
    avatarItem.renderer.material.mainTexture = www.texture;
  }

  private void initList()
  {
    // Once the list has entries it is not rebuilt, so avatar profiles added later are not picked
    // up.
    if (this.prefabsList.Count != 0)
      return;
    int index = 0;
    foreach (AvatarProfile avatarProfile in RocketConfigParams.avatarsVal)
    {
      // Stops at the first null profile, so only the leading run of non-null avatars becomes
      // slots.
      if (avatarProfile != null)
      {
        // Every slot uses the same avatar prefab; the image loaded per item is what tells them
        // apart.
        this.prefabsList.Add(index, this.avatar);
        ++index;
      }
      else
        break;
    }
  }

  private void initGroup()
  {
    this.initList();
    this.itemsGroup = new GameObject("avatars");
    this.itemsGroup.transform.position = this.previewPosition;
    int index = 0;
    foreach (DictionaryEntry entry in this.prefabsList)
    {
      GameObject prefab = (GameObject) entry.Value;
      // Item n sits 20 × n units right of previewPosition, e.g. the third item (n = 2) at x + 40.
      this.previewModel = UnityEngine.Object.Instantiate(prefab, this.previewPosition + new Vector3(20 * index, 0.0f, 0.0f), this.previewRotation) as GameObject;
      this.previewModel.transform.parent = this.itemsGroup.transform;
      this.StartCoroutine(this.LoadAvatarImage(RocketConfigParams.avatarsVal[index].urlVal, this.previewModel));
      // Avatars needing more XP than the player has are drawn with a transparent shader to show
      // they are locked.
      if (PlayerController.myProfile.experiencePointsVal < RocketConfigParams.avatarsVal[index].expointsVal)
        this.previewModel.renderer.material.shader = Shader.Find("Transparent/Diffuse");
      // Avatar ids start at 501, so id 503 selects index 2; if no index matches, currentNum keeps
      // its previous value.
      if (index == PlayerController.myProfile.avatarId - 501)
        this.currentNum = index;
      ++index;
    }
    // Moves the row left so the selected item lands on previewPosition, e.g. index 2 shifts it by
    // -40.
    this.itemsGroup.transform.position = this.itemsGroup.transform.position + new Vector3(-20 * this.currentNum, 0.0f, 0.0f);
  }

  private void OnEnable()
  {
    // Runs on each enable, so every time the screen is shown it gets a fresh row.
    this.initGroup();
  }

  public void render()
  {
    // The header and blank blue labels appear only for an unlocked avatar; otherwise the XP
    // required and the player's XP are shown.
    if (PlayerController.myProfile.experiencePointsVal >= RocketConfigParams.avatarsVal[this.currentNum].expointsVal)
    {
      GUILayout.Label(RocketConfigParams.avatarsVal[this.currentNum].nameVal, this.mainMenu.headerGUIStyle, new GUILayoutOption[0]);
      GUILayout.BeginHorizontal(new GUILayoutOption[0]);
      GUILayout.Label(string.Empty, new GUILayoutOption[0]);
      GUILayout.EndHorizontal();
      GUILayout.BeginHorizontal(new GUILayoutOption[0]);
      GUILayout.Label(string.Empty, this.mainMenu.blueGUIStyle, new GUILayoutOption[1]
      {
        GUILayout.Width(130f)
      });
      GUILayout.Label(string.Empty, this.mainMenu.blueGUIStyle, new GUILayoutOption[0]);
      GUILayout.EndHorizontal();
    }
    else
    {
      GUILayout.Label("Avatar not available yet\nYou need to reach XP " + RocketConfigParams.avatarsVal[this.currentNum].expointsVal, this.mainMenu.redCenteredStyle, new GUILayoutOption[0]);
      GUILayout.Label("Your EX: " + PlayerController.myProfile.experiencePointsVal, this.mainMenu.centeredStyle, new GUILayoutOption[0]);
    }
    // Each moved touch pushes the row by the finger's x delta times speed and holds off snapping.
    if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
    {
      this.drop = true;
      this.touchDeltaPositionX = Input.GetTouch(0).deltaPosition.x;
      this.itemsGroup.transform.Translate(Vector3.right * this.touchDeltaPositionX * this.speed, Space.World);
    }
    // Lifting the finger starts snapping on this call and each later one.
    if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
      this.drop = false;
    if (!this.drop)
    {
      // Kept so an out-of-range result can be undone.
      this.prevNum = this.currentNum;
      // The row sits at x = -20 × index, so index = -round(x / 20). For example, x = -47 gives
      // round(-2.35) = -2, so index 2, which eases to x = -40; a row dragged right of the first
      // avatar gives a negative index.
      this.currentNum = (int) -Mathf.Round(this.itemsGroup.transform.position.x / 20f);
      this.newPos = this.previewPosition - new Vector3(20 * this.currentNum, 0.0f, 0.0f);
      // Past either end the row eases back to the first or last item and the selection stays as it
      // was.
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
    // OK or holding Escape leaves the screen; the destroyed row is rebuilt by OnEnable on the next
    // visit.
    if (SoundExtension.Play(GUILayout.Button("OK", new GUILayoutOption[0]), this.buttonClip) || Input.GetKey("escape"))
    {
      this.mainMenu.menuStatusCode = 3;
      UnityEngine.Object.Destroy(this.itemsGroup);
      // A locked avatar is never saved: the old avatarId stays, though the profile is still sent.
      if (PlayerController.myProfile.experiencePointsVal >= RocketConfigParams.avatarsVal[this.currentNum].expointsVal)
        PlayerController.myProfile.avatarId = this.currentNum + 501;
      this.networkController.updatePlayerGameProfile();
      this.enabled = false;
    }
  }

  public void refreshGroup()
  {
    // Rebuilds the row so lock shading and the starting position match the current profile.
    UnityEngine.Object.Destroy(this.itemsGroup);
    this.initGroup();
  }

  public void renderSelectionArrowsButtons()
  {
    if (SoundExtension.Play(GUI.Button(new Rect(Screen.width - 128, Screen.height / 2 - 62, 128f, 128f), string.Empty, this.mainMenu.rightArrowBtnStyle), this.buttonClip))
    {
      // The right arrow moves the row 21 units left, e.g. from -40 to -61, and snapping then
      // rounds to index 3 at -60; the left arrow steps the other way.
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
