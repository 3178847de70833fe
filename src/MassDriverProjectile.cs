/*
 * Drives a kinetic projectile that has a solid collider plus a separate fuze collider, and spawns
 * the same way as the other projectiles. When its longer fuse runs out it does not explode.
 * Instead, switchOff hides the projectile on all clients and destroys it one second later. Damage
 * to players and AI goes through the targetHit overloads, Alien damage comes from physical
 * collisions, and Boom(int) spreads a player hit over the network.
 */
using UnityEngine;
using System.Collections;

public class MassDriverProjectile : Photon.MonoBehaviour
{
    public PhotonView shipView;
    public GameObject ship;
    private string playerName;

    public Collider fuzeCollider;
    public GameObject miniExplosion;
    public AudioClip miniExplosionSound;

    private Transform itemTransform;
    private Rigidbody itemRigidbody;
    private Collider itemCollider;

    private void Awake()
    {
        itemTransform = transform;
        itemRigidbody = rigidbody;
        itemCollider = collider;
    }

    private void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Get Instantiate data first.
        int shipViewId = (int)photonView.instantiationData[0];
        GameObject shipObject = PhotonView.Find(shipViewId).gameObject;
        FireControl shipFireControl = shipObject.GetComponent<FireControl>();
        shipFireControl.activeGun.massDriver();

        itemTransform.position = shipObject.transform.position;
        StartSetup(shipObject);
    }

    public void StartSetup(GameObject shipGo)
    {
        ship = shipGo;
        // The ship is exempted from the fuze collider, but the shield is exempted from the main
        // collider instead.
        Physics.IgnoreCollision(fuzeCollider, ship.collider);
        Transform shield = ship.transform.FindChild("Shield(Clone)");
        if (shield)
        {
            Physics.IgnoreCollision(itemCollider, shield.collider);
        }
        itemRigidbody.AddForce(itemTransform.forward * RocketConfigParams.beamVelocityVal + ship.rigidbody.velocity, ForceMode.Impulse);
        // This field is public because Trigger reads its viewID to tell the shooter apart from
        // other players.
        shipView = ship.GetComponent<PhotonView>();
        playerName = ship.GetComponent<Ship>().profile.name;
    }

    private void Start()
    {
        StartCoroutine(FuseArming(RocketConfigParams.fuseTimerLongVal));
    }

    /// <summary>
    /// After fuseTimerLongVal seconds, the owner broadcasts switchOff. Offline, it runs locally.
    /// </summary>
    IEnumerator FuseArming(float fuseTimer)
    {
        yield return new WaitForSeconds(fuseTimer);
        if (photonView.isMine && !PlayerController.offlineMode)
        {
            photonView.RPC("switchOff", PhotonTargets.All);
        }
        else if (PlayerController.offlineMode)
        {
            switchOff();
        }
    }

    /// <summary>
    /// Uses physical collision, not a trigger. Only Aliens are handled, on every client that sees
    /// the contact.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Alien")
        {
            collision.gameObject.GetComponent<Alien>().Hit(shipView);
            Boom();
        }
    }

    /// <summary>
    /// Online, only the owner broadcasts the target's view ID. Offline, it credits the shooter's
    /// hit count, hits the target by name and explodes.
    /// </summary>
    public void targetHit(FireControl target)
    {
        if (!PlayerController.offlineMode)
        {
            if (photonView.isMine)
            {
                photonView.RPC("Boom", PhotonTargets.All, target.photonView.viewID);
            }
        }
        else
        {
            if (ship != null)
            {
                ship.GetComponent<FireControl>().hits++;
            }
            target.Hit(playerName);
            Boom();
        }
    }

    /// <summary>
    /// AI targets are only handled offline. Online, this does nothing.
    /// </summary>
    public void targetHit(AI target)
    {
        if (PlayerController.offlineMode)
        {
            target.Hit(playerName);
            Boom();
        }
    }

    /// <summary>
    /// Does not destroy right away, because switchOff schedules DestroyObj after one second.
    /// </summary>
    private void Boom()
    {
        switchOff();
        miniExplosion.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Instantiate(miniExplosion, itemTransform.position, itemTransform.rotation);
    }

    [PunRPC]
    private void Boom(int targetViewID)
    {
        // The effect runs first, then every client applies Hit to the same target.
        Boom();
        PhotonView target = PhotonView.Find(targetViewID);
        target.GetComponent<FireControl>().Hit(shipView, playerName);
    }

    [PunRPC]
    private void switchOff()
    {
        itemCollider.enabled = false;
        GetComponentInChildren<ParticleEmitter>().emit = false;
        GetComponentInChildren<Renderer>().enabled = false;
        GetComponentInChildren<Light>().enabled = false;

        Invoke("DestroyObj", 1);
    }

    /// <summary>
    /// Online, only the owner destroys the object, through PhotonNetwork.
    /// </summary>
    private void DestroyObj()
    {
        if (!PlayerController.offlineMode)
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
