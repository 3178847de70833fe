/*
 * A temporary shield around a ship. A networked copy attaches to the ship named by the view ID in
 * its instantiation data and schedules its removal after 15 s. An offline copy schedules removal
 * in Start, and every copy spawns shieldUpEffect. Online, RemoveIt goes through the syncRemove RPC
 * so all clients show shieldDownEffect; offline, it destroys the shield directly.
 */
using System;
using UnityEngine;

public class Shield : Photon.MonoBehaviour
{
	public GameObject shieldUpEffect;

	public GameObject shieldDownEffect;

	private void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		object[] instantiationData = base.photonView.instantiationData;
		PhotonView shipView = PhotonView.Find((int)instantiationData[0]);
		base.transform.position = shipView.transform.position;
		base.transform.parent = shipView.transform;
		base.Invoke("RemoveIt", 15f);
	}

	private void Start()
	{
		if (PlayerController.offlineMode)
		{
			base.Invoke("RemoveIt", 15f);
		}
		UnityEngine.Object.Instantiate(this.shieldUpEffect, base.transform.position, Quaternion.identity);
	}

	public void RemoveIt()
	{
		if (!PlayerController.offlineMode)
		{
			base.photonView.RPC("syncRemove", PhotonTargets.All, new object[0]);
		}
		else
		{
			this.Remove();
		}
	}

	private void Remove()
	{
		UnityEngine.Object.Instantiate(this.shieldDownEffect, base.transform.position, Quaternion.identity);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	[PunRPC]
	private void syncRemove()
	{
		UnityEngine.Object.Instantiate(this.shieldDownEffect, base.transform.position, Quaternion.identity);
		// Only the owner may destroy a networked object.
		if (base.photonView.isMine)
		{
			PhotonNetwork.Destroy(base.photonView);
		}
	}
}
