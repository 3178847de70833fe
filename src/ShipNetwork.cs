/*
 * Turns a freshly spawned ship into a configured one, either through Photon's OnPhotonInstantiate
 * for networked ships or through offlineInit and AIofflineInit for offline play. Both routes build
 * a player profile from an object array and look up the ShipProfile for its ship id. They then
 * call setupShip, setupWeapon and addShipToScope in that order, or log a remote error and end the
 * game when the profile is missing. setupShip places the model, colour, insignia, mount points and
 * collider and fills FireControl's stats. The local flag set there is read by Start to decide
 * whether this client's camera, controls and perks are switched on, so an init method must run
 * before Start.
 */
using UnityEngine;

public class ShipNetwork : Photon.MonoBehaviour
{
    private CameraControl cameraControl;
    private ShipControl shipControl;
    private Ship ship;
    private Transform itemTransform;
    private Rigidbody itemRigidbody;
    /// <summary>
    /// True only for the ship this client controls; Start and addShipToScope branch on it.
    /// </summary>
    private bool local;
    private InfoGUI infoGUI;
    private GameManager gameManager;
    public Transform insignia;
    public Transform insignia2;
    public Transform shell;
    public Transform beacon;
    public Transform boosterPos;
    public Transform launchPos;
    public GameObject spaceDustParticles;
    public GameObject respawnEffect;
    public ShieldUpgrade shieldUpgrade;
    public EnergyReloadPerk energyReloadPerk;
    public ShipNetworkRigidbody networkRigidbody;
    public AI ai;

    /// <summary>
    /// Network smoothing is switched off because nothing arrives from Photon offline; local is
    /// forced true here and AIofflineInit sets it back afterwards.
    /// </summary>
    public void offlineInit(object[] playerData)
    {
        Instantiate(respawnEffect, itemTransform.position, Quaternion.identity);

        local = true;
        networkRigidbody.enabled = false;

        ship.profile = PlayerController.convertObjArrayToPlayerProfile(playerData);
        // A null entry sends the code to the error branch below instead of into setup.
        ShipProfile shipProfile = (ShipProfile)RocketConfigParams.shipConfigsList[ship.profile.shipIdVal];

        if (shipProfile == null)
        {
            // Sends the player name, the ship id and the rocket config XML so the failed lookup
            // can be traced, then ends the game.
            new WSInvoker().logRemoteException("xBug (ShipNetwork.offlineInit) - PlayerName: " + PlayerController.myProfile.name + "shipIdVal: " + ship.profile.shipIdVal + "\n rocketsXml:" + RocketConfigParams.rocketsXml);
            transform.Find("Code_enabler").GetComponent<EnableScript>().endGame();
        }
        else
        {
            setupShip(shipProfile, ship.profile);
            setupWeapon(ship.profile.gunId);                     
            addShipToScope();
        }
    }

    private void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        Instantiate(respawnEffect, itemTransform.position, Quaternion.identity);

        // Ownership of the Photon view decides which client steers this ship.
        local = photonView.isMine;
        // The instantiating client passed its player data here, in the same array format
        // offlineInit receives.
        ship.profile = PlayerController.convertObjArrayToPlayerProfile(photonView.instantiationData);
        ShipProfile shipProfile = (ShipProfile)RocketConfigParams.shipConfigsList[ship.profile.shipIdVal];

        if (shipProfile == null)
        {
            new WSInvoker().logRemoteException("xBug (ShipNetwork.OnPhotonInstantiate) - PlayerName: " + PlayerController.myProfile.name + "shipIdVal: " + ship.profile.shipIdVal + "\n rocketsXml:" + RocketConfigParams.rocketsXml);
            transform.Find("Code_enabler").GetComponent<EnableScript>().endGame();
        }
        else
        {
            setupShip(shipProfile, ship.profile);
            setupWeapon(ship.profile.gunId);               
            addShipToScope();
        }
    }

    /// <summary>
    /// Reuses the offline setup and then marks the ship as not local, so Start disables camera and
    /// controls and the AI component steers instead. addShipToScope already ran with local true, so
    /// this ship is not passed to addEnemy.
    /// </summary>
    public void AIofflineInit(object[] playerData)
    {
        offlineInit(playerData);
        local = false;
        tag = "AI";
        ai.enabled = true;
    }

    /// <summary>
    /// Every ship gets a lives entry under its profile name; only remote ships are registered as
    /// enemies, keyed by their Photon owner's name.
    /// </summary>
    private void addShipToScope()
    {
        gameManager.initPlayerLives(ship.profile.name);
        if (!local)
        {
            gameManager.addEnemy(photonView.owner.name, gameObject);
        }
    }

    private void setupShip(ShipProfile shipProfile, PlayerProfile profile)
    {
        ship.profile = profile;
        // Ship ids start at 301, e.g. 303 gives model index 2. An id outside the model array
        // returns before the model, colours, insignia, collider and FireControl stats are set,
        // leaving whatever values those already had.
        int modelIndex = profile.shipIdVal - 301;
        if (modelIndex < 0 || modelIndex >= gameManager.shipModels.Length)
        {
            return;
        }
        GameObject model = Instantiate(gameManager.shipModels[modelIndex], transform.position, transform.rotation) as GameObject;

        // Parenting under shell makes the model move and turn with the ship.
        model.transform.parent = shell;

        // Remote ships in an online game do not emit space dust; only the local ship and offline
        // ships keep it.
        if (!photonView.isMine && !PlayerController.offlineMode)
        {
            spaceDustParticles.particleEmitter.emit = false;
        }

        // A random hue at full saturation and brightness; the same colour goes to the model, the
        // beacon light and the insignia lights. Each client rolls its own hue.
        HSBColor hsbColor = new HSBColor(Random.Range(0.0f, 1.0f), 1, 1, 1);
        model.renderer.material.color = hsbColor.ToColor();
        beacon.light.color = hsbColor.ToColor();

        BoxCollider boxCollider = GetComponent<BoxCollider>();

        setupInsignia(profile, hsbColor);
        
        // The ship type string picks the beacon, booster and launch offsets and the collider box;
        // an unknown type keeps the prefab's values.
        switch (shipProfile.shipTypeVal)
        {
            case "ship1":
                beacon.localPosition = new Vector3(0f, 0.4f, 0f);
                boosterPos.localPosition = new Vector3(0f, -0.3f, -2f);
                launchPos.localPosition = new Vector3(0f, 0f, 1.2f);
                boxCollider.size = new Vector3(4.4f, 1.7f, 5.2f);
                boxCollider.center = new Vector3(0f, 0f, -0.2f);
                break;

            case "ship2":
                beacon.localPosition = new Vector3(0f, 0.55f, -0.2f);
                boosterPos.localPosition = new Vector3(0f, 0.6f, -2.1f);
                launchPos.localPosition = new Vector3(0f, 0.2f, 1.1f);
                boxCollider.size = new Vector3(2.9f, 1.85f, 3.7f);
                boxCollider.center = new Vector3(0f, 0f, -0.3f);
                break;

            case "ship3":
                beacon.localPosition = new Vector3(0f, 0.7f, 0f);
                boosterPos.localPosition = new Vector3(0f, 0.2f, -2.3f);
                launchPos.localPosition = new Vector3(0f, 0.2f, 2.8f);
                boxCollider.size = new Vector3(4f, 2.15f, 5.2f);
                boxCollider.center = new Vector3(0f, 0f, -0.25f);

                break;

            case "ship4":
                beacon.localPosition = new Vector3(0f, 0.7f, 0f);
                boosterPos.localPosition = new Vector3(0f, 0.6f, -3f);
                launchPos.localPosition = new Vector3(0f, 0.2f, 2.8f);
                boxCollider.size = new Vector3(4f, 2.6f, 6.55f);
                boxCollider.center = new Vector3(0f, 0.4f, 0.1f);

                break;

            case "ship5":
                beacon.localPosition = new Vector3(0f, 0.7f, 0f);
                boosterPos.localPosition = new Vector3(0f, 0.45f, -3f);
                launchPos.localPosition = new Vector3(0f, 0.2f, 2f);
                boxCollider.size = new Vector3(6f, 2.55f, 4.7f);
                boxCollider.center = new Vector3(0f, 0f, -0.5f);

                break;

            case "ship6":
                // Turns this model 180 degrees about Y relative to the ship.
                model.transform.rotation = transform.rotation * Quaternion.Euler(0f, 180f, 0f);
                beacon.localPosition = new Vector3(0f, 0.4f, 0f);
                boosterPos.localPosition = new Vector3(0f, 0.15f, -1.4f);
                launchPos.localPosition = new Vector3(0f, 0.2f, 3f);
                boxCollider.size = new Vector3(5.15f, 1.3f, 5.55f);
                boxCollider.center = new Vector3(0f, 0f, 0f);

                break;

            default: break;
        }

        // Both hit points and cage start at their limits, so a new ship is fully loaded.
        FireControl fireControl = GetComponent<FireControl>();
        fireControl.hitPointsLimit = shipProfile.hitPointsVal;
        fireControl.hitPoints = shipProfile.hitPointsVal;
        fireControl.cageLimit = shipProfile.cageLimitVal;
        fireControl.cage = fireControl.cageLimit;
    }

    /// <summary>
    /// Only guns 202 and 203 get insignia, each as a left and right pair from its own prefab; the
    /// pair mirrors across x, e.g. -1.90 and 1.90, with mirrored yaw such as 20 and 340 degrees.
    /// Other gun ids add nothing.
    /// </summary>
    private void setupInsignia(PlayerProfile profile, HSBColor hsbColor){

        if (profile.gunId == 202)
        {
            Transform insignia1Part1 = Instantiate(insignia, transform.position, transform.rotation) as Transform;
            insignia1Part1.light.color = hsbColor.ToColor();

            Transform insignia1Part2 = Instantiate(insignia, transform.position, transform.rotation) as Transform;
            insignia1Part2.light.color = hsbColor.ToColor();

            // The rotations start as identity, so a ship id outside 301 to 306 leaves both parts
            // with no local rotation at the position where they were created.
            Quaternion insignia1Part1Rot = Quaternion.identity;
            Quaternion insignia1Part2Rot = Quaternion.identity;

            insignia1Part1.parent = shell;
            insignia1Part2.parent = shell;

            switch (profile.shipIdVal)
            {
                case 301:
                    insignia1Part1.localPosition = new Vector3(-1.90f, 0f, 1.30f);
                    // X 90 tips the insignia over; only the Y angle differs per side.
                    insignia1Part1Rot.eulerAngles = new Vector3(90, 20f, 0);
                    insignia1Part2.localPosition = new Vector3(1.90f, 0f, 1.30f);
                    insignia1Part2Rot.eulerAngles = new Vector3(90, 340f, 0);
                    break;

                case 302:
                    insignia1Part1.localPosition = new Vector3(-1.25f, 1f, 0.60f);
                    insignia1Part1Rot.eulerAngles = new Vector3(90, 5, 0);
                    insignia1Part2.localPosition = new Vector3(1.25f, 1f, 0.60f);
                    insignia1Part2Rot.eulerAngles = new Vector3(90, -5, 0);
                    break;

                case 303:
                    insignia1Part1.localPosition = new Vector3(-0.50f, 1f, 1.70f);
                    insignia1Part1Rot.eulerAngles = new Vector3(90, 5, 0);
                    insignia1Part2.localPosition = new Vector3(0.50f, 1f, 1.70f);
                    insignia1Part2Rot.eulerAngles = new Vector3(90, -5, 0);
                    break;

                case 304:
                    insignia1Part1.localPosition = new Vector3(-1.20f, 1f, 2.20f);
                    insignia1Part1Rot.eulerAngles = new Vector3(90, 0f, 0);
                    insignia1Part2.localPosition = new Vector3(1.20f, 1f, 2.20f);
                    insignia1Part2Rot.eulerAngles = new Vector3(90, 0f, 0);
                    break;

                case 305:
                    insignia1Part1.localPosition = new Vector3(-2.30f, 1f, 0.50f);
                    insignia1Part1Rot.eulerAngles = new Vector3(90f, 25f, 0);
                    insignia1Part2.localPosition = new Vector3(2.30f, 1f, 0.50f);
                    insignia1Part2Rot.eulerAngles = new Vector3(90, -25f, 0);
                    break;

                case 306:
                    insignia1Part1.localPosition = new Vector3(-1.65f, 0, 1f);
                    insignia1Part1Rot.eulerAngles = new Vector3(90, 0, 0);
                    insignia1Part2.localPosition = new Vector3(1.65f, 0, 1f);
                    insignia1Part2Rot.eulerAngles = new Vector3(90, 0, 0);
                    break;

                default: break;
            }

            // Applied after the switch so one assignment covers every ship id.
            insignia1Part1.localRotation = insignia1Part1Rot;
            insignia1Part2.localRotation = insignia1Part2Rot;
        }
        else if (profile.gunId == 203)
        {
            // Same layout as the gun 202 branch, using the insignia2 prefab and its own offsets.
            Transform insignia2Part1 = Instantiate(insignia2, transform.position, transform.rotation) as Transform;
            insignia2Part1.light.color = hsbColor.ToColor();

            Transform insignia2Part2 = Instantiate(insignia2, transform.position, transform.rotation) as Transform;
            insignia2Part2.light.color = hsbColor.ToColor();

            Quaternion insignia2Part1Rot = Quaternion.identity;
            Quaternion insignia2Part2Rot = Quaternion.identity;

            insignia2Part1.parent = shell;
            insignia2Part2.parent = shell;

            switch (profile.shipIdVal)
            {
                case 301:
                    insignia2Part1.localPosition = new Vector3(-1f, 0, -0.1f);
                    insignia2Part1Rot.eulerAngles = new Vector3(90, 25f, 0);
                    insignia2Part2.localPosition = new Vector3(1f, 0f, -0.1f);
                    insignia2Part2Rot.eulerAngles = new Vector3(90, -25f, 0);
                    break;

                case 302:
                    insignia2Part1.localPosition = new Vector3(-0.50f, 0f, 0.60f);
                    insignia2Part1Rot.eulerAngles = new Vector3(90, 30f, 0);
                    insignia2Part2.localPosition = new Vector3(0.50f, 0f, 0.60f);
                    insignia2Part2Rot.eulerAngles = new Vector3(90, -30f, 0);
                    break;

                case 303:
                    insignia2Part1.localPosition = new Vector3(-1.30f, 1f, 1f);
                    insignia2Part1Rot.eulerAngles = new Vector3(90, 30f, 0);
                    insignia2Part2.localPosition = new Vector3(1.30f, 1f, 1f);
                    insignia2Part2Rot.eulerAngles = new Vector3(90, -30f, 0);
                    break;

                case 304:
                    insignia2Part1.localPosition = new Vector3(-1.50f, 1f, 3f);
                    insignia2Part1Rot.eulerAngles = new Vector3(90, 25f, 0);
                    insignia2Part2.localPosition = new Vector3(1.50f, 1f, 3f);
                    insignia2Part2Rot.eulerAngles = new Vector3(90, -25f, 0);
                    break;

                case 305:
                    insignia2Part1.localPosition = new Vector3(-1.80f, 0.5f, 1f);
                    insignia2Part1Rot.eulerAngles = new Vector3(90f, -60f, 0);
                    insignia2Part2.localPosition = new Vector3(1.80f, 0.5f, 1f);
                    insignia2Part2Rot.eulerAngles = new Vector3(90, 60f, 0);
                    break;

                case 306:
                    insignia2Part1.localPosition = new Vector3(-0.45f, 0, 2f);
                    insignia2Part1Rot.eulerAngles = new Vector3(90, 5, 0);
                    insignia2Part2.localPosition = new Vector3(0.45f, 0, 2f);
                    insignia2Part2Rot.eulerAngles = new Vector3(90, -5, 0);
                    break;

                default: break;
            }

            insignia2Part1.localRotation = insignia2Part1Rot;
            insignia2Part2.localRotation = insignia2Part2Rot;
        }
    }

    /// <summary>
    /// Gun ids start at 201, e.g. 203 gives index 2; an id outside the gun array returns and leaves
    /// activeGun unchanged. This runs after setupShip, so launchPos already sits at its per-type
    /// offset when the gun is placed and parented to it.
    /// </summary>
    private void setupWeapon(int gunId)
    {
        FireControl fireControl = GetComponent<FireControl>();
        int gunIndex = gunId - 201;
        if (gunIndex < 0 || gunIndex >= gameManager.guns.Length)
        {
            return;
        }
        GameObject gunModel = Instantiate(gameManager.guns[gunIndex], launchPos.position, launchPos.rotation) as GameObject;
        gunModel.transform.parent = launchPos;
        fireControl.activeGun = gunModel.GetComponent<GunFire>();
    }

    /// <summary>
    /// Caches components the init methods use; those run before Start, so the cache must be ready
    /// here.
    /// </summary>
    private void Awake()
    {
        GameObject codeGame = GameObject.Find("Code_game");
        cameraControl = gameObject.GetComponent<CameraControl>();
        shipControl = gameObject.GetComponent<ShipControl>();
        ship = gameObject.GetComponent<Ship>();
        itemTransform = transform;
        itemRigidbody = rigidbody;
        infoGUI = codeGame.GetComponent<InfoGUI>();
        gameManager = codeGame.GetComponent<GameManager>();        
    }

    /// <summary>
    /// Enables the camera and controls only for the local ship and starts its spawn lock; remote
    /// and AI ships get both disabled. The shield and energy perks follow the local player's own
    /// profile flags, not the ship's profile.
    /// </summary>
    private void Start()
    {
        if (local)
        {
            cameraControl.enabled = true;
            shipControl.enabled = true;
            // Started by name on ShipControl, so the coroutine belongs to that component.
            shipControl.StartCoroutine("UnlockShip", RocketConfigParams.spawnDelayVal);
            if (PlayerController.myProfile.shield)
            {
                shieldUpgrade.enabled = true;
            }
            if (PlayerController.myProfile.energyReloaderVal)
            {
                energyReloadPerk.enabled = true;
            }
        }
        else
        {
            cameraControl.enabled = false;
            shipControl.enabled = false;
        }
        // Appending the view id keeps ships built from the same prefab apart by name.
        gameObject.name += photonView.viewID;
    }   
}
