/*
 * Watches the mass driver's fuze: when a remote player other than the shooter enters, it turns the
 * solid collider into a trigger. On collision exit, it makes the collider solid again once that
 * collider has been disabled.
 */
using UnityEngine;

public class Trigger : MonoBehaviour {

    public Collider colliderItem;
    public MassDriverProjectile massDriverProjectile;

	void OnTriggerEnter(Collider other) {
        if(other.tag == "Player")
        {
            PhotonView pv = other.GetComponent<PhotonView>();
            // The player must be neither locally owned nor the ship whose view ID the projectile
            // stored.
            if(!pv.isMine && massDriverProjectile.shipView.viewID != pv.viewID)
            {
                colliderItem.isTrigger = true;
            }
        }
	}

    void OnCollisionExit(Collision collisionInfo)
    {
        // The collider is only disabled by switchOff, so the solid state comes back only after
        // shutdown.
        if (!colliderItem.enabled)
        {
            colliderItem.isTrigger = false;
        }
    }
}
