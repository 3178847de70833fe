/*
 * Keeps ships owned by other clients in step with their owners over Photon. On the owner,
 * OnPhotonSerializeView writes the rigidbody's position, rotation, velocity and the stick
 * direction from ShipControl; on other clients it reads them in the same order and records the
 * send time. FixedUpdate then eases the local copy toward the last received pose while the data is
 * fresh, and when it is older than the extrapolation limit it keeps thrusting with the last
 * received stick input instead.
 */
using UnityEngine;

public class ShipNetworkRigidbody : Photon.MonoBehaviour {

	Rigidbody itemRigidbody;
	Transform itemTransform;
	ShipControl shipControl;
	
	private Vector3 correctPos = Vector3.zero;
    private Quaternion correctRot = Quaternion.identity;
    private Vector3 correctVel = Vector3.zero;
    private Vector3 correctAngularVel = Vector3.zero;
    public Vector3 moveDirection = Vector3.zero;
	
    private double timestamp;
    float extrapolationLength;

    private void Awake()
    {
		itemTransform = transform;
		shipControl = GetComponent<ShipControl>();
        itemRigidbody = GetComponent<Rigidbody>();
        // the owner's own ship needs no network correction
        if (photonView.isMine)
        {
            // Disabled on the owner so FixedUpdate never pulls the controlled ship toward a
            // received state.
            this.enabled = false;
        }
    }
    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {  
            // We own this player: send the others our data
            correctPos = itemRigidbody.position;
            correctRot = itemRigidbody.rotation;
            correctVel = itemRigidbody.velocity;
            moveDirection = shipControl.moveDirection;

            // Reads below use the same order (position, rotation, velocity, direction); changing
            // one side alone would mismatch the stream.
            stream.Serialize(ref correctPos);

            stream.Serialize(ref correctRot);

            stream.Serialize(ref correctVel);            

            stream.Serialize(ref moveDirection);
        }
        else
        {
            // Network player, receive data
            stream.Serialize(ref correctPos);
            stream.Serialize(ref correctRot);
            stream.Serialize(ref correctVel);
            stream.Serialize(ref moveDirection);
            
            // Send time of this update, used in FixedUpdate to measure how stale the data is.
            this.timestamp = info.timestamp;
        }        
    }	
	
    private void FixedUpdate()
    {          
        // Seconds since the last update was sent, on Photon's shared clock.
        extrapolationLength = (float)(PhotonNetwork.time - timestamp);

        if (extrapolationLength < RocketConfigParams.extrapolationLimitVal)
        {
            // Moves a fraction of the gap each step, e.g. a fixed step of 0.02 and a factor of 10
            // close 20% of it; velocity is copied directly so the body keeps drifting between
            // updates.
            itemRigidbody.position = Vector3.Lerp(itemRigidbody.position, this.correctPos, Time.fixedDeltaTime* RocketConfigParams.interpolationPositionTimeVal);
            itemRigidbody.rotation = Quaternion.Slerp(itemRigidbody.rotation, this.correctRot, Time.fixedDeltaTime * RocketConfigParams.interpolationRotationTimeVal);
            itemRigidbody.velocity = correctVel;                
        }        
        else if (moveDirection.magnitude != 0)
        {
            if((moveDirection.magnitude >= 0) && (moveDirection.magnitude <= 1)){
                itemRigidbody.AddForce(itemTransform.forward * Time.deltaTime * RocketConfigParams.thrustVal * moveDirection.magnitude);
            }else{
                itemRigidbody.AddForce(itemTransform.forward * Time.deltaTime * RocketConfigParams.thrustVal);
            }
        }        
    }
}
