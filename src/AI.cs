/*
 * Drives a computer-controlled ship on top of the base state machine. Start registers the ship
 * with the GameManager from "Code_game" under its profile name and calls Init. Each frame Update
 * runs FSMUpdate and maps v to a move direction and booster state, and FixedUpdate turns that
 * direction into forward thrust. Hit credits the attacker and costs one hit point. At zero,
 * Explode blocks firing, notifies GameManager and AIGame, and destroys the ship a second later.
 */
using System;
using UnityEngine;

public class AI : SimpleFSM
{
	public Boosters boosters;

	private AIGame aiGame;

	private FireControl fireControl;

	private Transform itemTransform;

	private Rigidbody itemRigidbody;

	private bool vDown;

	private Quaternion lookDirection;

	private string playerName;

	private bool fireUnlocked;

	private void Awake()
	{
		GameObject codeGame = GameObject.Find("Code_game");
		this.gameManager = codeGame.GetComponent<GameManager>();
		this.aiGame = codeGame.GetComponent<AIGame>();
		this.fireControl = base.GetComponent<FireControl>();
		this.itemTransform = base.transform;
		this.itemRigidbody = base.rigidbody;
		this.fireUnlocked = true;
	}

	private void Start()
	{
		this.playerName = base.GetComponent<Ship>().profile.name;
		this.gameManager.addEnemy(this.playerName, base.gameObject);
		this.Init();
	}

	/// <summary>
	/// This is a full-thrust run: one shot at 5 s, six shots 0.1 s apart from 7 s, then the flight
	/// stops at 10 s.
	/// </summary>
	private void aiGo()
	{
		this.moveDirection = new Vector3(1f, 0f, 0f);
		base.Invoke("Fire", 5f);
		base.Invoke("Fire", 7f);
		base.Invoke("Fire", 7.1f);
		base.Invoke("Fire", 7.2f);
		base.Invoke("Fire", 7.3f);
		base.Invoke("Fire", 7.4f);
		base.Invoke("Fire", 7.5f);
		base.Invoke("StopFlight", 10f);
	}

	private void StopFlight()
	{
		this.moveDirection = new Vector3(0f, 0f, 0f);
	}

	private void Update()
	{
		base.FSMUpdate();
		// The vector (1,0,1) has magnitude about 1.41, so FixedUpdate applies full thrust. vDown
		// lets StopBoosters run only once after v turns false.
		if (this.v)
		{
			this.moveDirection = new Vector3(1f, 0f, 1f);
			this.vDown = true;
			this.boosters.StartBoosters();
		}
		else
		{
			this.moveDirection = new Vector3(0f, 0f, 0f);
			if (this.vDown)
			{
				this.vDown = false;
				this.boosters.StopBoosters();
			}
		}
	}

	private void FixedUpdate()
	{
		if (this.moveDirection.magnitude != 0f)
		{
			// Only the magnitude matters, because thrust always points along the ship's forward
			// axis. For example, 0.5 gives half of thrustVal, and anything from 1 up gives all of
			// it.
			if (this.moveDirection.magnitude < 1f)
			{
				this.itemRigidbody.AddForce(this.itemTransform.forward * Time.deltaTime * RocketConfigParams.thrustVal * this.moveDirection.magnitude);
			}
			else
			{
				this.itemRigidbody.AddForce(this.itemTransform.forward * Time.deltaTime * RocketConfigParams.thrustVal);
			}
		}
	}

	public void Hit(string attackerName)
	{
		FireControl attackerFireControl;
		// Each enemiesVal entry is an object array holding the FireControl at index 0.
		if (PlayerController.myProfile.name == attackerName)
		{
			attackerFireControl = this.gameManager.myShipFireControlVal;
		}
		else
		{
			object[] enemyData = (object[])this.gameManager.enemiesVal[attackerName];
			attackerFireControl = (FireControl)enemyData[0];
		}
		attackerFireControl.hits++;
		this.fireControl.hitPoints--;
		this.fireControl.renderDamage(this.fireControl.hitPoints);
		if (this.fireControl.hitPoints <= 0)
		{
			this.Explode(attackerName);
		}
	}

	private void Explode(string killerName)
	{
		// This stops shots that are still queued by Invoke.
		this.fireUnlocked = false;
		if (killerName == PlayerController.myProfile.name)
		{
			PlayerController.myProfile.killed++;
		}
		base.collider.enabled = false;
		UnityEngine.Object.Instantiate(this.fireControl.explosionPrefab, this.itemTransform.position, Quaternion.identity);
		Debug.Log(this.fireControl.shell.GetComponentInChildren<Exploder.ExploderObject>());
		this.fireControl.shell.GetComponentInChildren<Exploder.ExploderObject>().Explode();
		// Children tagged Exploder stay active so the debris remains visible.
		foreach (Transform child in this.fireControl.shell.transform)
		{
			if (child.tag != "Exploder")
			{
				child.gameObject.SetActive(false);
			}
		}
		this.gameManager.downPlayerLive(this.playerName);
		this.aiGame.EndAI(this.playerName, killerName);
		base.Invoke("DestroyObj", 1f);
	}

	private void DestroyObj()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	protected override void Fire()
	{
		if (this.fireControl.cage != 0 && this.fireUnlocked)
		{
			this.fireControl.cage--;
			this.fireControl.activeGun.fire();
			this.fireControl.shots++;
		}
	}
}
