/*
 * Drives an area-damage projectile that spawns and launches like the beam. Its fuse, or a trigger
 * contact with a player, asteroid, shield or alien, leads to Boom. Boom damages everything tagged
 * within radius 10 of the explosion. Online, the owning client sends a SyncHit RPC for each remote
 * player caught in the blast. It then sets lockBoom so that SyncHit, rather than Boom, spawns the
 * explosion and destroys the object. targetPV and lockBoom are fields that stay set across calls.
 */
using UnityEngine;
using System.Collections;

public class PlasmaCanonProjectile : Photon.MonoBehaviour {

    private PhotonView shipView;
    public GameObject ship;
    private string playerName;

    public GameObject miniExplosion;
    public AudioClip miniExplosionSound;

    private Transform itemTransform;
    private Rigidbody itemRigidbody;

    private PhotonView targetPV;
    private bool lockBoom = false;

    private void Awake()
    {
        itemTransform = transform;
        itemRigidbody = rigidbody;
    }

    private void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Get Instantiate data first.
        int shipViewId = (int)photonView.instantiationData[0];
        GameObject shipObject = PhotonView.Find(shipViewId).gameObject;
        FireControl shipFireControl = shipObject.GetComponent<FireControl>();
        shipFireControl.activeGun.plasmaCanon();

        itemTransform.position = shipObject.transform.position;
        StartSetup(shipObject);
    }

    public void StartSetup(GameObject shipGo)
    {
        ship = shipGo;
        Physics.IgnoreCollision(itemRigidbody.collider, ship.collider);
        Transform shield = ship.transform.FindChild("Shield(Clone)");
        if (shield)
        {
            Physics.IgnoreCollision(itemRigidbody.collider, shield.collider);
        }
        itemRigidbody.AddForce(itemTransform.forward * RocketConfigParams.beamVelocityVal + ship.rigidbody.velocity, ForceMode.Impulse);
        shipView = PhotonView.Get(ship);
        playerName = ship.GetComponent<Ship>().profile.name;
    }

    private void Start()
    {
        StartCoroutine(FuseArming(RocketConfigParams.fuseTimerVal));
    }

    IEnumerator FuseArming(float fuseTimer)
    {
        yield return new WaitForSeconds(fuseTimer);
        if (photonView.isMine && !PlayerController.offlineMode)
        {
            photonView.RPC("Boom", PhotonTargets.All);
        }
        else if (PlayerController.offlineMode)
        {
            Boom();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Online, a player contact only makes the owner broadcast Boom with no arguments, so each
        // client runs its own area scan. The player is not damaged directly here.
        if (other.tag == "Player")
        {
			if(photonView.isMine && !PlayerController.offlineMode){
				photonView.RPC("Boom", PhotonTargets.All);
			}else if(PlayerController.offlineMode){
				if(ship != null){
					ship.GetComponent<FireControl>().hits++;
				}
                other.GetComponent<FireControl>().Hit(playerName);
                Boom();
			}
		}
        else if (other.tag == "Asteroid" || other.tag == "Shield" || other.tag == "Alien")
        {
            if (photonView.isMine && !PlayerController.offlineMode)
            {
                photonView.RPC("Boom", PhotonTargets.All);
            }
            else if (PlayerController.offlineMode)
            {
                Boom();
            }
        }
        else if (other.tag == "AI")
        {
            other.GetComponent<AI>().Hit(playerName);
            Boom();
        }
	}

    /// <summary>
    /// Runs on all clients for one target: it applies Hit, spawns an explosion and calls
    /// DestroyObj. With two remote players in range, the owner sends two of these RPCs, so two
    /// explosions are spawned.
    /// </summary>
    [PunRPC]
    void SyncHit(int targetViewID)
    {
        PhotonView target = PhotonView.Find(targetViewID);
        target.GetComponent<FireControl>().Hit(shipView, playerName);

        Instantiate(miniExplosion, itemTransform.position, itemTransform.rotation);
        DestroyObj();
    }

    [PunRPC]
    private void Boom()
    {
        // Explosion radius
        Collider[] colliders = Physics.OverlapSphere(itemTransform.position, 10);
        
        foreach (var collider in colliders)
        {
            if (collider.tag == "Player")
            {
                targetPV = collider.transform.GetComponent<FireControl>().photonView;
                // Only the owner's copy sends SyncHit, and only for ships it does not own, so the
                // shooter's own ship is skipped. Other clients fall through here without damaging
                // players.
                if (photonView.isMine && !targetPV.isMine)
                {
                    lockBoom = true;
                    photonView.RPC("SyncHit", PhotonTargets.All, targetPV.viewID);
                }
                else if(PlayerController.offlineMode)
                {
                    // Offline, the shooter is skipped by comparing profile names, and every other
                    // ship in range is hit and credited to the shooter.
                    string hitPlayerName = collider.GetComponent<Ship>().profile.name;
                    if (playerName != hitPlayerName)
                    {
						if(ship != null){
							ship.GetComponent<FireControl>().hits++;
						}
                        collider.GetComponent<FireControl>().Hit(playerName);
                    }
                }
            }
            else if (collider.tag == "Alien")
            {
                collider.transform.GetComponent<Alien>().Hit(shipView);
            }
            else if (collider.tag == "AI")
            {
                // AI colliders must also carry a Ship component for this name check. This branch
                // runs on every client.
                string hitPlayerName = collider.GetComponent<Ship>().profile.name;
                if (playerName != hitPlayerName)
                {
                    collider.GetComponent<AI>().Hit(playerName);
                }
            }
        }

        // When the owner found no remote player, lockBoom is still false, so it spawns the
        // explosion and destroys the object here. Non-owners also reach this point, but their
        // DestroyObj call does nothing online.
        if (!lockBoom)
        {
            Instantiate(miniExplosion, itemTransform.position, itemTransform.rotation);
            DestroyObj();
        }
    }

    private void DestroyObj()
    {
        if(!PlayerController.offlineMode)
        {
            if (photonView.isMine)
            {
                PhotonNetwork.Destroy(photonView);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
