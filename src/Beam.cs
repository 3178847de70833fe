/*
 * Drives a short-lived projectile that runs both over the network and offline. When it spawns it
 * finds the firing ship, plays that gun's effect, ignores collisions with the ship and its shield,
 * and pushes itself forward. A fuse coroutine detonates it when a timer runs out, and trigger
 * contacts can detonate it sooner. Online, only the owning client decides on a detonation and
 * broadcasts the Boom RPC to all clients. Offline, the same overloads run locally. The Boom
 * overloads choose between a plain explosion and a hit explosion, and DestroyObj removes the
 * object.
 */
using UnityEngine;
using System.Collections;

public class Beam : Photon.MonoBehaviour {

    private PhotonView shipView;
    public GameObject ship;
    private string playerName;

    public GameObject miniExplosion;
    public AudioClip miniExplosionSound;
    public Transform targetHitExplosion;

    private Transform itemTransform;
    private Rigidbody itemRigidbody;

    private void Awake()
    {
        itemTransform = transform;
        itemRigidbody = rigidbody;
    }

    /// <summary>
    /// Photon calls this on every client. instantiationData[0] holds the shooter's view ID, which
    /// GunFire.fire packs into objs, so each client resolves the same ship and runs the same setup.
    /// </summary>
    private void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Get Instantiate data first.
        int shipViewId = (int)photonView.instantiationData[0];
        GameObject shipObject = PhotonView.Find(shipViewId).gameObject;
        FireControl shipFireControl = shipObject.GetComponent<FireControl>();
        shipFireControl.activeGun.beamStarter();

        itemTransform.position = shipObject.transform.position;
        StartSetup(shipObject);
    }

    /// <summary>
    /// Offline, GunFire.fire calls this directly instead. It relies on the transform and rigidbody
    /// cached in Awake. The impulse is the forward direction times beamVelocityVal plus the ship's
    /// velocity. For example, with a beamVelocityVal of 20, a ship moving forward at 5, and a mass
    /// of 1, the beam leaves at 25.
    /// </summary>
    public void StartSetup(GameObject shipGo)
    {
        ship = shipGo;
        Physics.IgnoreCollision(itemRigidbody.collider, ship.collider);
        // The shield is optional, so it is only exempted when a child with that exact name exists.
        Transform shield = ship.transform.FindChild("Shield(Clone)");
        if(shield)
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
        // Only the owner broadcasts the detonation, so it happens once across the network.
        // Non-owners wait for the RPC.
        if(photonView.isMine && !PlayerController.offlineMode)
        {
            photonView.RPC("Boom", PhotonTargets.All);
        }
        else if(PlayerController.offlineMode)
        {
            Boom();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // For a player hit, the owner sends the target's view ID so that every client applies
        // damage through Boom(int). Offline, the shooter's hit count is credited and the target is
        // hit directly. Online, a client that does not own the beam does nothing here.
        if (other.tag == "Player")
        {
			if(photonView.isMine){
				photonView.RPC("Boom", PhotonTargets.All, other.GetComponent<FireControl>().photonView.viewID);
			}else if(PlayerController.offlineMode){
				if(ship != null){
					ship.GetComponent<FireControl>().hits++;
				}
                other.GetComponent<FireControl>().Hit(playerName);
				Boom(true);
			}
		}
        else if (other.tag == "Asteroid" || other.tag == "Shield")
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
        else if (other.tag == "Alien")
        {
            other.GetComponent<Alien>().Hit(shipView);
            Boom();
        }
        else if (other.tag == "AI")
        {
            other.GetComponent<AI>().Hit(playerName);
            Boom(true);
        }
	}

	/// <summary>
	/// Every client applies Hit to the same target, identified by view ID, and then plays the hit
	/// explosion.
	/// </summary>
	[PunRPC]
    private void Boom(int targetViewID)
    {
        PhotonView target = PhotonView.Find(targetViewID);
        target.GetComponent<FireControl>().Hit(shipView, playerName);
        Boom(true);
    }

    [PunRPC]
    private void Boom()
    {
        // The scale is set on the referenced object before it is cloned, so the spawned copy
        // starts at a tenth of full size.
        miniExplosion.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Instantiate(miniExplosion, itemTransform.position, itemTransform.rotation);
        AudioSource.PlayClipAtPoint(miniExplosionSound, itemTransform.position, 0.2f);
        DestroyObj();
    }

    private void Boom(bool hit)
    {
        Instantiate(targetHitExplosion, itemTransform.position, itemTransform.rotation);
        DestroyObj();
    }

    /// <summary>
    /// Online, only the owner calls PhotonNetwork.Destroy, which removes the object on all clients.
    /// Other clients leave their copy for that call to remove.
    /// </summary>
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
