/*
 * Hold-to-use shield on a GUI button, paid for from an energy pool. A touch that begins on the
 * button sets active, and one that ends on it clears active. While active, with no shield and
 * energy left, Activate spawns a shield, either networked with this ship's view ID or as a local
 * child, and starts EnergyDown. Stop removes the shield and stops its coroutine. Once energy
 * reaches zero, Stop fades the button and disables the component for good.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShieldUpgrade : MonoBehaviour
{
	public GameObject shieldPrefab;

	public int energyLimit = 6;

	public int energy;

	public string key = "f";

	private GUITexture shieldButton;

	private bool active;

	private bool shieldExist;

	private GameObject activeShield;

	private PhotonView photonView;

	private InfoGUI infoGUI;

	private GameManager gameManager;

	private Color buttonColor;

	private void Awake()
	{
		this.energy = this.energyLimit;
		GameObject shieldButtonObject = GameObject.Find("ShieldBtn");
		if (shieldButtonObject != null)
		{
			this.shieldButton = shieldButtonObject.GetComponent<GUITexture>();
			this.buttonColor = this.shieldButton.color;
		}
		GameObject codeGame = GameObject.Find("Code_game");
		this.infoGUI = codeGame.GetComponent<InfoGUI>();
		this.gameManager = codeGame.GetComponent<GameManager>();
		this.photonView = base.GetComponent<PhotonView>();
	}

	private void OnEnable()
	{
		this.buttonColor.a = 0.4f;
		this.shieldButton.color = this.buttonColor;
	}

	private void Update()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).phase == TouchPhase.Began && this.shieldButton.HitTest(Input.GetTouch(i).position))
			{
				this.buttonColor.a = 0.5f;
				this.shieldButton.color = this.buttonColor;
				this.active = true;
				// The break handles at most one button touch per frame.
				break;
			}
			if (Input.GetTouch(i).phase == TouchPhase.Ended && this.shieldButton.HitTest(Input.GetTouch(i).position))
			{
				this.buttonColor.a = 0.4f;
				this.shieldButton.color = this.buttonColor;
				this.active = false;
				break;
			}
		}
		if (this.active)
		{
			if (!this.shieldExist && this.energy > 0)
			{
				this.Activate();
			}
		}
		else
		{
			// Stop runs on every idle frame but only acts when a shield exists or the energy is
			// gone.
			this.Stop();
		}
	}

	private IEnumerator EnergyDown(int waitTime)
	{
		for (;;)
		{
			// The first unit is taken at once, so even a tap costs one. With the default of 6, a
			// held button reaches 0 at 10 s and stops at 12 s.
			if (this.energy > 0)
			{
				this.energy--;
				this.infoGUI.ShieldDown();
			}
			else
			{
				this.Stop();
			}
			yield return new WaitForSeconds((float)waitTime);
		}
	}

	private void Stop()
	{
		if (this.shieldExist)
		{
			// Stopping the coroutine by name only works because Activate starts it by name.
			base.StopCoroutine("EnergyDown");
			this.activeShield.GetComponent<Shield>().RemoveIt();
			this.shieldExist = false;
		}
		if (this.energy == 0)
		{
			Color color = this.shieldButton.color;
			color.a = 0.1f;
			this.shieldButton.color = color;
			base.enabled = false;
		}
	}

	private void Activate()
	{
		base.StartCoroutine("EnergyDown", 2);
		this.shieldExist = true;
		if (!this.gameManager.isOfflineMode)
		{
			object[] instantiationData = new object[]
			{
				this.photonView.viewID
			};
			this.activeShield = PhotonNetwork.Instantiate("Shield", base.transform.position, Quaternion.identity, 0, instantiationData);
		}
		else
		{
			this.activeShield = (UnityEngine.Object.Instantiate(this.shieldPrefab, base.transform.position, Quaternion.identity) as GameObject);
			this.activeShield.transform.parent = base.transform;
			this.activeShield.transform.position = base.transform.position;
		}
	}
}
