/*
 * Shield pickup. Offline it spawns shieldPrefab as a child of the ship; online it creates a
 * networked Shield carrying the ship's view ID, which Shield uses to attach itself.
 */
using System;
using UnityEngine;

public class BonusShield : BonusAbstract
{
	public GameObject shieldPrefab;

	protected override string bonusName
	{
		get
		{
			return "BonusShield";
		}
	}

	protected override string bonusActivationText
	{
		get
		{
			return "Shield activated";
		}
	}

	protected override void Action(GameObject go)
	{
		if (!this.gameManager.isOfflineMode)
		{
			// Action runs on every client, so only the master spawns, giving one shield per
			// pickup.
			if (PhotonNetwork.isMasterClient)
			{
				object[] instantiationData = new object[]
				{
					go.GetPhotonView().viewID
				};
				PhotonNetwork.Instantiate("Shield", go.transform.position, Quaternion.identity, 0, instantiationData);
			}
		}
		else
		{
			GameObject shield = UnityEngine.Object.Instantiate(this.shieldPrefab, go.transform.position, Quaternion.identity) as GameObject;
			shield.transform.parent = go.transform;
			shield.transform.position = go.transform.position;
		}
	}
}
