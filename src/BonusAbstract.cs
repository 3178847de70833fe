/*
 * Shared pickup logic for bonuses. Start registers the bonus with the GameManager under bonusName,
 * and a trigger contact with anything carrying FireControl activates it. Offline, the bonus hides
 * itself, applies Action to the ship, asks BonusGenerator for a respawn and removes itself after
 * 2.5 s. Online, the pickup goes through the SyncActivate RPC, so every client hides the bonus and
 * applies Action, while only the master client respawns it and destroys the network object.
 * Subclasses supply the name, the message text and Action.
 */
using System;
using UnityEngine;

public abstract class BonusAbstract : Photon.MonoBehaviour
{
	protected GameManager gameManager;

	protected BonusGenerator bonusGenerator;

	public GameObject message;

	public GameObject shine;

	public ParticleRings rings;

	protected abstract string bonusName
	{
		get;
	}

	protected abstract string bonusActivationText
	{
		get;
	}

	private void Start()
	{
		GameObject codeGame = GameObject.Find("Code_game");
		this.gameManager = codeGame.GetComponent<GameManager>();
		this.bonusGenerator = codeGame.GetComponent<BonusGenerator>();
		this.gameManager.addBonus(this.bonusName, base.gameObject);
	}

	private void OnTriggerEnter(Collider other)
	{
		FireControl fireControl = other.transform.GetComponent<FireControl>();
		if (fireControl != null)
		{
			if (!this.gameManager.isOfflineMode)
			{
				this.PhotonActivate(fireControl);
			}
			else
			{
				this.OfflineActivate(other.gameObject);
			}
		}
	}

	private void PhotonActivate(FireControl target)
	{
		PhotonView targetView = target.photonView;
		// Only the client that owns the ship sends the RPC, so one pickup raises one activation.
		if (targetView.isMine)
		{
			this.photonView.RPC("SyncActivate", PhotonTargets.All, new object[]
			{
				targetView.viewID
			});
		}
	}

	private void OfflineActivate(GameObject go)
	{
		this.SwitchOffObject();
		this.Action(go);
		this.bonusGenerator.RespawnBonus(this.bonusName);
		base.Invoke("DestroyObject", 2.5f);
	}

	[PunRPC]
	public void SyncActivate(int viewID)
	{
		this.SwitchOffObject();
		PhotonView targetView = PhotonView.Find(viewID);
		this.Action(targetView.gameObject);
		if (PhotonNetwork.isMasterClient)
		{
			this.bonusGenerator.RespawnBonus(this.bonusName);
			base.Invoke("DestroyPhotonObject", 2.5f);
		}
	}

	private void SwitchOffObject()
	{
		base.collider.enabled = false;
		base.renderer.enabled = false;
		this.shine.active = false;
		this.rings.enabled = false;
		this.gameManager.removeBonus(this.bonusName);
		GameObject messageObject = UnityEngine.Object.Instantiate(this.message, base.transform.position, Quaternion.identity) as GameObject;
		// The message prefab needs a TextMesh on its first child.
		messageObject.transform.GetChild(0).GetComponent<TextMesh>().text = this.bonusActivationText;
	}

	protected abstract void Action(GameObject go);

	private void DestroyPhotonObject()
	{
		if (PhotonNetwork.isMasterClient)
		{
			PhotonNetwork.Destroy(base.photonView);
		}
	}

	private void DestroyObject()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
