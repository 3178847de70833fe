/*
 * Drives the player's own ship from on-screen controls: each frame Update reads the joystick into
 * moveDirection, turns the ship toward it, shows or hides the boosters and handles touches on the
 * fire button. FixedUpdate then pushes the rigidbody forward using the moveDirection that Update
 * stored, so the two share that field, and ShipNetworkRigidbody also reads it to send to other
 * clients. UnlockShip is started by name from ShipNetwork.Start after a spawn delay, and it is
 * what lets the ship collide and fire. The alpha of the two GUI textures is the only feedback
 * shown: 0.4 idle, 0.5 pressed, 0.1 when the cage is empty.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShipControl : MonoBehaviour{
    private Joystick joystick;
    private GUITexture fireButton;
    private GUITexture joystickCtrl;
    private FireControl fireControl;
    private float h;
    private float v;
    /// <summary>
    /// True while the stick was held on the previous frame, so StopBoosters is sent once on release
    /// instead of on every idle frame.
    /// </summary>
    private bool vDown;
    private Transform itemTransform;
    private Rigidbody itemRigidbody;

    public Vector3 moveDirection;
    private Quaternion lookDirection;
    private PhotonView photonView;
    private GameManager gameManager;
    public Boosters boosters;
    private Color joystickColor;
    private Color fireButtonColor;


    /// <summary>
    /// GameObject.Find returns null when no object has that name, so each lookup here throws if the
    /// scene lacks "Single Joystick", "fireButton" or "Code_game".
    /// </summary>
    private void Awake(){
        itemTransform = transform;
        itemRigidbody = rigidbody;
        photonView = GetComponent<PhotonView>();
        joystick = GameObject.Find("Single Joystick").GetComponent<Joystick>();
        fireButton = GameObject.Find("fireButton").GetComponent<GUITexture>();        
        fireControl = GetComponent<FireControl>();
        gameManager = GameObject.Find("Code_game").GetComponent<GameManager>();

        joystickCtrl = joystick.GetComponent<GUITexture>();
        joystickColor = joystickCtrl.color;
        joystickColor.a = 0.4f;
        joystickCtrl.color = joystickColor;

        fireButtonColor = fireButton.color;
        fireButtonColor.a = 0.4f;
        fireButton.color = fireButtonColor;
    }

    /// <summary>
    /// Until the delay ends the collider stays a trigger and FireControl stays locked; only then
    /// does the ship collide physically and become able to shoot.
    /// </summary>
    private IEnumerator UnlockShip(int spawnDelay){
        yield return new WaitForSeconds(spawnDelay);
        gameObject.collider.isTrigger = false;
        fireControl.fireUnlocked = true;
    }

    private void Update(){
        // Stick x maps to world x and stick y to world z, so movement stays on the flat y = 0
        // plane.
        moveDirection = new Vector3(joystick.position.x, 0, joystick.position.y);

        if (moveDirection.magnitude != 0)
        {
            joystickColor.a = 0.5f;
            joystickCtrl.color = joystickColor;
            vDown = true;
            lookDirection = Quaternion.LookRotation(moveDirection);
            // Eases a fraction of the remaining turn each frame, e.g. rotationSpeedVal 250 at 0.02
            // s gives 250 * 0.02 / 100 = 0.05 of the angle.
            itemTransform.rotation = Quaternion.Slerp(itemTransform.rotation, lookDirection, RocketConfigParams.rotationSpeedVal * Time.deltaTime / 100);

            //local
            if(gameManager.isOfflineMode){
                // Runs on every frame the stick is held, not only on the first one.
                boosters.StartBoosters();
            }else{
                photonView.RPC("StartBoosters", PhotonTargets.All);
            }
        }
        else
        {
            joystickColor.a = 0.4f;
            joystickCtrl.color = joystickColor;

            if (vDown)
            {
                vDown = false;
                if(gameManager.isOfflineMode){
                    boosters.StopBoosters();
                }else{
                    photonView.RPC("StopBoosters", PhotonTargets.All);            
                }
            }
        }

        for (int i = 0; i < Input.touchCount; ++i)
        {
            // Fire is called whatever cage holds; the button only brightens when cage is above
            // zero.
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                if (fireButton.HitTest(Input.GetTouch(i).position))
                {
                    if (fireControl.cage > 0)
                    {
                        fireButtonColor.a = 0.5f;
                        fireButton.color = fireButtonColor;
                    }
                    fireControl.Fire();
                }
            }else if(Input.GetTouch(i).phase == TouchPhase.Ended){
                // On release the button returns to 0.4, or dims to 0.1 when no cage is left.
                if (fireButton.HitTest(Input.GetTouch(i).position))
                {
                    if (fireControl.cage > 0)
                    {
                        fireButtonColor.a = 0.4f;
                        fireButton.color = fireButtonColor;
                    }
                    else
                    {
                        fireButtonColor.a = 0.1f;
                        fireButton.color = fireButtonColor;                        
                    }
                }
            }
        }
    }


    /// <summary>
    /// Thrust follows the ship's facing, not the stick, so the ship pushes forward while it is
    /// still turning; inside FixedUpdate Time.deltaTime returns the fixed step.
    /// </summary>
    private void FixedUpdate(){
        if (moveDirection.magnitude != 0)
        {
            // Magnitudes up to 1 scale thrust, e.g. a half-pushed stick at 0.5 gives half thrust;
            // anything larger gets full thrust.
            if((moveDirection.magnitude >= 0) && (moveDirection.magnitude <= 1)){
                itemRigidbody.AddForce(itemTransform.forward * (Time.deltaTime * RocketConfigParams.thrustVal * moveDirection.magnitude));
            }else{
                itemRigidbody.AddForce(itemTransform.forward * (Time.deltaTime * RocketConfigParams.thrustVal));    
            }                        
        }
    }


    /// <summary>
    /// Restores the idle alpha, so callers can bring the button back from its 0.1 empty state.
    /// </summary>
    public void switchOnFireButton(){
        fireButtonColor.a = 0.4f;
        fireButton.color = fireButtonColor;
    }

}
