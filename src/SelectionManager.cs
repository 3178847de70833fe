/*
 * Builds a horizontally scrolling row of 3D previews for ships, weapons, perks or avatars and lets
 * the player swipe or step through it to pick one. InitSelections must run first: it parses the
 * config XML into one table of items keyed by id, where each id equals its group base plus slot
 * plus one. A Show method then sets the shared static state (prefab list, group, current slot),
 * and InitGroup instantiates the row and opens the matching menu. Per-frame UpdateSelection calls
 * drag the row and snap it to the nearest slot, and Select or Back destroy the row.
 */
using UnityEngine;
using System;
using System.Collections;

public class SelectionManager : MonoBehaviour {
    /// <summary>
    /// Id bases per category: slot n of a group maps to item id base + n + 1, so weapon slot 0 is
    /// id 201.
    /// </summary>
    private const int WEAPONS_ID_GROUP = 200;
    private const int SHIPS_ID_GROUP = 300;
    public const int PERKS_ID_GROUP = 100;
    private const int AVATRS_ID_GROUP = 500;

    private static string configsXML { get { return RocketConfigParams.configsXMLVal; } }

    /// <summary>
    /// Set by InitSelectedItem from CheckAvaible for the slot in view; Select acts only when it is
    /// true.
    /// </summary>
    private static bool itemAvailable;
    public static bool itemAvailableVal { get { return itemAvailable; } }

    public static SelectionItem selectedItem;
    public static SelectionItem selectedItemVal { get { return selectedItem; } }

    public static string notAvailableText;
    public static string notAvailableTextVal { get { return notAvailableText; } }

    public static GameObject itemsGroup;
    public static Transform itemsGroupTransform;
    /// <summary>
    /// One prefab per slot for the group being shown; its length bounds the slot numbers used in
    /// snapping and in the Move methods.
    /// </summary>
    private static GameObject[] prefabsList;

    /// <summary>
    /// Last horizontal drag amount in touch pixels, scaled by speed into world units when the row
    /// is translated.
    /// </summary>
    private static float touchDeltaPositionX = 0;   
    /// <summary>
    /// True while a finger drags the row; once false, every UpdateSelectionFunc call snaps the row
    /// toward the nearest slot until the next drag.
    /// </summary>
    private static bool drop = true;
    /// <summary>
    /// World units per touch pixel: a 100-pixel swipe moves the row 12 units, a little over half of
    /// the 20-unit slot spacing.
    /// </summary>
    private static float speed = 0.12f;
    /// <summary>
    /// Slot index currently centred; the row's x offset is -20 times this value.
    /// </summary>
    private static int currentNum = 0;
    private static int prevNum;
    private static Vector3 newPos;
    private static Vector3 itemPreviewPosition = new Vector3(0, 60, 0);
    private static Vector3 previewPosition;
    private static Quaternion itemPreviewRotation = new Quaternion(0, 1, 0, 0);
    private static Quaternion previewRotation;
    private static Vector3 shipPreviewPosition = new Vector3(0, 60, 0);
    private static Quaternion shipPreviewRotation = new Quaternion(0.25f, 1, 0.5f, 0.3f);
    /// <summary>
    /// Assigned in the inspector and copied to statics in Awake so the static methods can reach
    /// them.
    /// </summary>
    public GameObject[] shipModels;
    public GameObject[] weaponsModels;
    public GameObject[] perksModels;
    public GameObject avatarModel;
    private static GameObject[] ships, weapons, perks;
    private static GameObject avatar;
    private static int idGroup;
    public static int idGroupVal { get { return idGroup; } }
    public GameObject mainCamera;
    public static GameObject camera;

    /// <summary>
    /// Parsed items of every category in one table keyed by item id, filled by InitSelections.
    /// </summary>
    private static Hashtable selectionItems;
    /// <summary>
    /// Semicolon-terminated list of ship, weapon and perk ids, e.g. "301;302;201;"; avatar ids are
    /// not added.
    /// </summary>
    private static string initBillingPluginParams;

    /// <summary>
    /// Number of avatar entries parsed, which sets how many avatar slots ShowAvatars builds.
    /// </summary>
    private static int avatarsCount;

    /// <summary>
    /// Must run before any Show method, since InitGroup uses camera and the category arrays.
    /// </summary>
    public void Awake() {
        camera = mainCamera;
        ships = shipModels;
        weapons = weaponsModels;
        perks = perksModels;
        avatar = avatarModel;
    }

    public static void ShowWeapons() {
        prefabsList = weapons;
        idGroup = WEAPONS_ID_GROUP;
        // Turns the equipped id back into a slot: id 203 gives (203 - 1) - 200 = 2.
        currentNum = (MenuManager.playerWeaponIdVal - 1) - idGroup;

        InitGroup(itemPreviewPosition, itemPreviewRotation, SetupWeaponItem);
    }

    public static void ShowShips() {
        prefabsList = ships;
        idGroup = SHIPS_ID_GROUP;
        currentNum = (MenuManager.playerShipIdVal - 1) - idGroup;

        InitGroup(shipPreviewPosition, shipPreviewRotation, SetupShipItem);
    }

    public static void ShowPerks() {
        prefabsList = perks;
        idGroup = PERKS_ID_GROUP;
        // Perks have no equipped id, so this row always opens on the first perk.
        currentNum = 0;

        InitGroup(itemPreviewPosition, itemPreviewRotation, SetupPerkItem);
    }

    public static void ShowAvatars() {
        // Every avatar slot reuses the single avatar model; SetupAvatarItem gives each copy its
        // own texture.
        prefabsList = new GameObject[avatarsCount];
        for(int i = 0; i < avatarsCount; i++) {
            prefabsList[i] = avatar;
        }
        idGroup = AVATRS_ID_GROUP;
        currentNum = (MenuManager.playerAvatarIdVal - 1) - idGroup;

        InitGroup(itemPreviewPosition, itemPreviewRotation, SetupAvatarItem);
    }

    /// <summary>
    /// Called once per instantiated model with its slot's availability, so each category can style
    /// its previews.
    /// </summary>
    private delegate void SetupItem(bool avaible, GameObject model, int index);
    private static void InitGroup(Vector3 itemPosition, Quaternion itemRotation, SetupItem SetupItemFunc) {
        previewPosition = itemPosition;
        previewRotation = itemRotation;

        itemsGroup = new GameObject("SelectGroup");
        itemsGroup.transform.position = itemPosition;

        for(int i = 0; i < prefabsList.Length; i++) {
            // Slots sit 20 units apart along x, starting at the preview position.
            GameObject model = Instantiate(prefabsList[i], itemPosition + new Vector3(20 * i, 0, 0), itemRotation) as GameObject;
            model.transform.parent = itemsGroup.transform;

            SetupItemFunc(CheckAvaible(i), model, i);
        }

        // Reads selectionItems, so InitSelections must already have filled it with this group's
        // ids.
        InitSelectedItem(currentNum);

        itemsGroupTransform = itemsGroup.transform;
        // Shifts the row left by 20 units per slot so the current slot sits at the preview
        // position; slot 2 moves it by -40.
        itemsGroupTransform.position = itemsGroupTransform.position + new Vector3(-20 * currentNum, 0, 0);
        
        // Weapons and perks both land on the shopWeapons menu.
        if(idGroup == AVATRS_ID_GROUP) {
            MenuManager.GoToMenu(MENU_STATUSES.profileAvatars);
        } else if(idGroup == SHIPS_ID_GROUP) {
            MenuManager.GoToMenu(MENU_STATUSES.profileShips);
        } else {
            MenuManager.GoToMenu(MENU_STATUSES.shopWeapons);
        }
        camera.transform.position = new Vector3(0, 70, 0);
    }

    private static void SetupWeaponItem(bool avaible, GameObject model, int index) {
        if(!avaible)
            model.renderer.material.shader = Shader.Find("Transparent/Diffuse");
    }

    private static void SetupPerkItem(bool avaible, GameObject model, int index) {
        // The first perk keeps its normal look even when it is unavailable.
        if(!avaible && index > 0)
            model.renderer.material.shader = Shader.Find("Transparent/Diffuse");
    }

    private static void SetupAvatarItem(bool avaible, GameObject model, int index) {
        // Rebuilds the item id, e.g. slot 0 gives 501, whose texture InitSelections requested
        // under the key avatar501.
        int avatarId = index + idGroup + 1;
        model.renderer.material.mainTexture = (Texture2D)ImageLoader.textures["avatar" + avatarId];

        if(!avaible)
            model.renderer.material.shader = Shader.Find("Transparent/Diffuse");       
    }

    private static void SetupShipItem(bool avaible, GameObject model, int index) {
        // Each build picks a fresh random hue at full saturation and brightness; unavailable ships
        // get alpha 0.4 with a transparent shader, available ones stay opaque.
        if(!avaible) {
            model.renderer.material.shader = Shader.Find("Transparent/Diffuse");
            HSBColor materialColor = new HSBColor(UnityEngine.Random.Range(0f, 1f), 1.0f, 1.0f, 0.4f);
            model.renderer.material.color = materialColor.ToColor();
        } else {
            HSBColor materialColor = new HSBColor(UnityEngine.Random.Range(0f, 1f), 1.0f, 1.0f, 1.0f);
            model.renderer.material.color = materialColor.ToColor();
        }
    }

    /// <summary>
    /// Each category reads numbered entries from 1 up to 10 and stops at the first missing one, so
    /// entries after a gap in the numbering are not read. A non-numeric id, rank or price makes
    /// Parse throw and stops the load, and a repeated id makes Hashtable.Add throw.
    /// </summary>
    public static void InitSelections() {
        string weaponsXML = RocketCommonUtils.getContentOfTag(configsXML, "weaponlist");
        string perksXML = RocketCommonUtils.getContentOfTag(configsXML, "perks");
        string ranksXML = RocketCommonUtils.getContentOfTag(configsXML, "rockets");
        string avatarsXML = RocketCommonUtils.getContentOfTag(configsXML, "playeravtatars");

        selectionItems = new Hashtable();
        initBillingPluginParams = string.Empty;

        int numOfShips = 10;
        for(int i = 1; i <= numOfShips; i++) {
            string entryName = "rocketentry" + i;
            string entryXML = RocketCommonUtils.getContentOfTag(ranksXML, entryName);

            if(entryXML != null) {
                // The ship description joins hitPoints and cageLimit, e.g. "Armor: 100 Energy: 5";
                // the rank tag gives the rank required to use the ship.
                SelectionItem item = new SelectionItem(short.Parse(RocketCommonUtils.getContentOfTag(entryXML, "id")),
                    RocketCommonUtils.getContentOfTag(entryXML, "name"), short.Parse(RocketCommonUtils.getContentOfTag(entryXML, "rank")), short.Parse(RocketCommonUtils.getContentOfTag(entryXML, "price_coins")), 
                    "Armor: " + RocketCommonUtils.getContentOfTag(entryXML, "hitPoints") + " Energy: " + RocketCommonUtils.getContentOfTag(entryXML, "cageLimit")
                );
                selectionItems.Add(item.idVal, item);

                initBillingPluginParams = initBillingPluginParams + item.idVal + ";";
            } else {
                break;
            }
        }

        int numOfWeapons = 10;
        for(int i = 1; i <= numOfWeapons; i++) {
            string entryName = "weaponentry" + i;
            string entryXML = RocketCommonUtils.getContentOfTag(weaponsXML, entryName);

            if(entryXML != null) {
                SelectionItem item = new SelectionItem(short.Parse(RocketCommonUtils.getContentOfTag(entryXML, "id")),
                    RocketCommonUtils.getContentOfTag(entryXML, "name"), short.Parse(RocketCommonUtils.getContentOfTag(entryXML, "minrank")), short.Parse(RocketCommonUtils.getContentOfTag(entryXML, "price_coins")),
                    RocketCommonUtils.getContentOfTag(entryXML, "description")
                );
                selectionItems.Add(item.idVal, item);

                initBillingPluginParams = initBillingPluginParams + item.idVal + ";";
            } else {
                break;
            }
        }

        int numOfPerks = 10;
        for(int i = 1; i <= numOfPerks; i++) {
            string entryName = "perkentry" + i;
            string entryXML = RocketCommonUtils.getContentOfTag(perksXML, entryName);

            if(entryXML != null) {
                SelectionItem item = new SelectionItem(short.Parse(RocketCommonUtils.getContentOfTag(entryXML, "id")),
                    RocketCommonUtils.getContentOfTag(entryXML, "name"), short.Parse(RocketCommonUtils.getContentOfTag(entryXML, "minrank")), short.Parse(RocketCommonUtils.getContentOfTag(entryXML, "price_coins")),
                    RocketCommonUtils.getContentOfTag(entryXML, "description")
                );
                selectionItems.Add(item.idVal, item);

                initBillingPluginParams = initBillingPluginParams + item.idVal + ";";
            } else {
                break;
            }
        }

        avatarsCount = 0;

        int numOfAvatars = 10;
        for(int i = 1; i <= numOfAvatars; i++) {
            string entryName = "avatar" + i;
            string entryXML = RocketCommonUtils.getContentOfTag(avatarsXML, entryName);

            if(entryXML != null) {
                // Avatars carry no rank or price; their expoints value decides availability
                // instead.
                SelectionItem item = new SelectionItem(short.Parse(RocketCommonUtils.getContentOfTag(entryXML, "id")),
                    RocketCommonUtils.getContentOfTag(entryXML, "name"), 0, 0,
                    string.Empty, int.Parse(RocketCommonUtils.getContentOfTag(entryXML, "expoints")), RocketCommonUtils.getContentOfTag(entryXML, "url")
                );
                selectionItems.Add(item.idVal, item);
                avatarsCount++;

                // Starts loading the avatar picture under the key avatar plus id, which
                // SetupAvatarItem later reads.
                ImageLoader.LoadImage(RocketConfigParams.siteUrlVal + "/img/avatars/" + item.idVal + ".jpg", "avatar" + item.idVal);
            } else {
                break;
            }
        }

    }

    public static void UpdateSelection() {
        UpdateSelectionFunc();
    }

    public static void UpdateShipSelection() {
        UpdateSelectionFunc();
        // Spins the centred ship about the world back axis at 20 degrees per second.
        itemsGroupTransform.GetChild(currentNum).Rotate(Vector3.back, Time.deltaTime * 20, Space.World);
    }

    private static void UpdateSelectionFunc() {
        // Each frame with a moving finger re-enters drag mode and slides the row by the finger's x
        // movement.
        if(Input.touchCount > 0) {
            if(Input.GetTouch(0).phase == TouchPhase.Moved) {
                drop = true;

                touchDeltaPositionX = Input.GetTouch(0).deltaPosition.x;
                itemsGroupTransform.Translate(Vector3.right * touchDeltaPositionX * speed, Space.World);
            }
        }

        if(Input.touchCount > 0) {
            // Lifting the finger starts snapping.
            if(Input.GetTouch(0).phase == TouchPhase.Ended) {
                drop = false;
            }
        }

        if(!drop) {
            //get selected model number
            prevNum = currentNum;
            // The row sits at x = -20 × slot; a drag past slot 0 to the right, e.g. x = +30, clamps
            // to slot 0.
            currentNum = (int)Mathf.Max(0, -Mathf.Round(itemsGroupTransform.position.x/20));
            // Past the last slot, the row eases back to the last slot and the previous selection
            // is kept.
            if(currentNum > prefabsList.Length - 1) {
                itemsGroupTransform.position = Vector3.Lerp(itemsGroupTransform.position, previewPosition - new Vector3(20 * (prefabsList.Length - 1), 0, 0), Time.deltaTime * 10);
                currentNum = prevNum;
            } else {
                newPos = previewPosition - new Vector3(20 * currentNum, 0, 0);
                // A Lerp factor of deltaTime * 10 covers that share of the remaining gap each
                // frame, about a sixth at 60 fps, so the row eases in rather than jumping.
                itemsGroupTransform.position = Vector3.Lerp(itemsGroupTransform.position, newPos, Time.deltaTime * 10);

                // Re-evaluated on every snapping frame, so the selection follows the row as it
                // settles.
                InitSelectedItem(currentNum);
            }
        }

        if(Input.GetKeyDown(KeyCode.Escape)) {
            Back();
        }
    }

    private static void InitSelectedItem(int index) {
        // Slot to id is index + 1 + group base, the inverse of the Show methods' conversion.
        selectedItem = (SelectionItem)selectionItems[index + 1 + idGroup];
        if(idGroup != AVATRS_ID_GROUP) {
            notAvailableText = "Item not available yet\nYou need to reach rank " + selectedItem.rankVal + " or buy";
        } else {
            notAvailableText = "Avatar not available yet\nYou need to reach XP " + selectedItem.expointsVal;
        }

        if(CheckAvaible(index)) {
            itemAvailable = true;
        } else {
            itemAvailable = false;
        }
    }

    private static void Back() {
        // Removes the whole row, since every preview model is a child of itemsGroup.
        Destroy(itemsGroup);
        MenuManager.GoToBack();
    }

    public static void Select() {
        // Perks have no case here, so selecting one only closes the row; an unavailable item also
        // just closes it.
        if(itemAvailableVal) {
            switch(idGroup) {
                case SHIPS_ID_GROUP:
                    MenuManager.playerShipIdSet = selectedItemVal.idVal;
                    MenuManager.networkControllerVal.updatePlayerGameProfile();
                    break;
                case WEAPONS_ID_GROUP:
                    MenuManager.playerWeaponIdSet = selectedItemVal.idVal;
                    MenuManager.networkControllerVal.updatePlayerGameProfile();
                    break;
                case AVATRS_ID_GROUP:
                    MenuManager.playerAvatarIdSet = selectedItemVal.idVal;
                    MenuManager.networkControllerVal.updatePlayerGameProfile();
                    break;
            }
        }
        Back();
    }

    public static void RefreshMenu() {
        // Rebuilds the current group so availability and styling reflect the current rank, XP and
        // purchases.
        Destroy(itemsGroup);
        switch(idGroup) {
            case SHIPS_ID_GROUP:
                ShowShips();
                break;
            case WEAPONS_ID_GROUP:
                ShowWeapons();
                break;
            case PERKS_ID_GROUP:
                ShowPerks();
                break;
            case AVATRS_ID_GROUP:
                ShowAvatars();
                break;
        }
    }

    private static bool CheckAvaible(int index) {
        SelectionItem item = (SelectionItem)selectionItems[index + 1 + idGroup];

        if(idGroup != AVATRS_ID_GROUP) {
            // An item is locked only when the rank is too low and it is not bought: rank 3 against
            // a required 5 is locked unless purchased.
            if(MenuManager.playerRankVal < item.rankVal && !IsPurchased(item.idVal)) {
                return false;
            }
        } else {
            if(MenuManager.playerExpointsVal < item.expointsVal) {
                return false;
            }
        }

        return true;
    }

    public static void MoveRight() {
        if(currentNum < prefabsList.Length - 1) {
            // -420 * 0.12 / 2 moves the row 25.2 units, past one slot, and the snap then rounds to
            // the next slot: from x = -40, x = -65.2 rounds to slot 3.
            touchDeltaPositionX = -420;
            itemsGroupTransform.Translate(Vector3.right * touchDeltaPositionX * speed/2, Space.World);
            drop = false;
        }
    }

    public static void MoveLeft() {
        // Mirror of MoveRight; the guards stop stepping before the first or past the last slot.
        if(currentNum > 0) {
            touchDeltaPositionX = 420;
            itemsGroupTransform.Translate(Vector3.right * touchDeltaPositionX * speed/2, Space.World);
            drop = false;
        }
    }

    private static bool IsPurchased(int itemId) {
        // Array.IndexOf returns -1 when the id is absent.
        if(Array.IndexOf(MenuManager.playerPurchasesVal, itemId) >= 0) {
            return true;
        } 

        return false;
    }
}
