using System.Collections;
using UnityEngine;

/// <summary>
/// Combat state of one ship (player, remote or bot): armour, energy, hit and shot counts and the
/// mounted gun.
/// </summary>
public class FireControl : Photon.MonoBehaviour
{
	public int hits;
	public int shots;
	public int hitPoints;
	public int hitPointsLimit;
	public int cage;
	public int cageLimit;
	public int aiIndex;
	
	public bool fireUnlocked;
	
	public GameObject explosionPrefab;
	public GameObject shell;
	
	public GunFire activeGun;
	
	private GameManager gameManager;
	private InfoGUI infoGUI;
	private AIGame aiGame;
	private ShipControl shipControl;
	private Boosters boosters;
	private Ship ship;
	
	private void Awake()
	{
		GameObject codeGame = GameObject.Find("Code_game");
		gameManager = codeGame.GetComponent<GameManager>();
		infoGUI = codeGame.GetComponent<InfoGUI>();
		aiGame = codeGame.GetComponent<AIGame>();
		shipControl = GetComponent<ShipControl>();
		boosters = GetComponent<Boosters>();
		ship = GetComponent<Ship>();
	}
	
	private void Start()
	{
		StartCoroutine(Recharge(RocketConfigParams.reloadTimeVal));
	}
	
	/// <summary>
	/// Energy comes back one unit every reloadTime seconds up to cageLimit; bots fire from the same
	/// cage, so every ship recharges.
	/// </summary>
	private IEnumerator Recharge(int reloadTime)
	{
		while (true)
		{
			yield return new WaitForSeconds(reloadTime);
			if (cage < cageLimit)
			{
				cage++;
				if (IsMyShip())
				{
					infoGUI.EnergyUp();
					shipControl.switchOnFireButton();
				}
			}
		}
	}
	
	/// <summary>
	/// The HUD and the fire button belong to the local player's ship only.
	/// </summary>
	private bool IsMyShip()
	{
		return gameManager.myShipFireControlVal == this;
	}
	
	/// <summary>
	/// One shot uses one unit of energy; nothing leaves the gun with the cage empty or during the
	/// spawn grace period (ShipControl.UnlockShip).
	/// </summary>
	public void Fire()
	{
		if (cage > 0 && fireUnlocked)
		{
			cage--;
			activeGun.fire();
			shots++;
			infoGUI.EnergyDown();
		}
	}
	
	/// <summary>
	/// Offline hit on the local player's ship; the projectile has already credited the shooter. A
	/// death is settled by AIGame (report, respawn or the end of the game).
	/// </summary>
	public void Hit(string attackerName)
	{
		// A wreck takes no more hits, so two shots in one frame cannot kill it twice.
		if (hitPoints <= 0)
		{
			return;
		}
		hitPoints--;
		infoGUI.LiveDown();
		renderDamage(hitPoints);
		if (hitPoints <= 0)
		{
			Explode();
			gameManager.downPlayerLive(ship.profile.name);
			aiGame.StartCoroutine(aiGame.WSUpdatePlayersScores(ship.profile.name, attackerName));
		}
	}
	
	/// <summary>
	/// Online hit, run on every client so that all copies of the ship keep the same armour and
	/// lives; only the owner reports its death and respawns or leaves the battle.
	/// </summary>
	public void Hit(PhotonView attackerView, string attackerName)
	{
		if (hitPoints <= 0)
		{
			return;
		}
		FireControl shooter = attackerView != null ? attackerView.GetComponent<FireControl>() : null;
		if (shooter != null)
		{
			shooter.hits++;
		}
		hitPoints--;
		if (IsMyShip())
		{
			infoGUI.LiveDown();
		}
		renderDamage(hitPoints);
		if (hitPoints > 0)
		{
			return;
		}
		if (attackerName == PlayerController.myProfile.name)
		{
			PlayerController.myProfile.killed++;
		}
		Explode();
		gameManager.downPlayerLive(ship.profile.name);
		if (!photonView.isMine)
		{
			// The owner destroys the ship on every client, so it leaves the enemies (and the radar)
			// here; a respawn adds it again.
			gameManager.removeEnemy(photonView.owner.name);
			return;
		}
		ReportDeath(attackerName, shooter);
		CountdownEffect message = Instantiate(gameManager.gameOverMessage) as CountdownEffect;
		message.SetText("You were killed by " + attackerName);
		if (gameManager.getPlayerLives(ship.profile.name) > 0)
		{
			infoGUI.destroyBars();
			Invoke("DestroyObj", 2f);
			gameManager.SpawnShipWithDelay();
		}
		else
		{
			Invoke("EndGame", 3f);
		}
	}
	
	private void ReportDeath(string killerName, FireControl killer)
	{
		int killerHits = 0;
		int killerShots = 0;
		int killerDamage = 0;
		if (killer != null)
		{
			killerHits = killer.hits;
			killerShots = killer.shots;
			killerDamage = killer.hitPointsLimit - killer.hitPoints;
		}
		int playersNumber = PhotonNetwork.room.playerCount;
		int leftPlayersNumber = playersNumber;
		if (gameManager.getPlayerLives(ship.profile.name) == 0)
		{
			leftPlayersNumber--;
		}
		WSInvoker wsClient = new WSInvoker();
		wsClient.updatePlayersScoresAndExperience(PlayerController.myProfile.name, PlayerController.securityCode, killerName, ship.profile.name,
			playersNumber, leftPlayersNumber, TechStat.gameTime(), killerHits, killerShots, killerDamage, hits, shots, hitPointsLimit - hitPoints);
	}
	
	private void DestroyObj()
	{
		PhotonNetwork.Destroy(gameObject);
	}
	
	private void EndGame()
	{
		gameManager.enableScript.endGame();
	}
	
	/// <summary>
	/// As AI.Explode: the ship takes no more hits nor fires, the explosion plays and only the
	/// children tagged Exploder stay visible.
	/// </summary>
	private void Explode()
	{
		fireUnlocked = false;
		collider.enabled = false;
		Instantiate(explosionPrefab, transform.position, Quaternion.identity);
		shell.GetComponentInChildren<Exploder.ExploderObject>().Explode();
		foreach (Transform child in shell.transform)
		{
			if (child.tag != "Exploder")
			{
				child.gameObject.SetActive(false);
			}
		}
	}
	
	public void ReloadWeapon()
	{
		int added = cageLimit - cage;
		cage = cageLimit;
		if (IsMyShip())
		{
			infoGUI.EnergyIncrease(added);
			shipControl.switchOnFireButton();
		}
	}
	
	/// <summary>
	/// restored armour points were given back (BonusArmor has already set hitPoints).
	/// </summary>
	public void reinitLives(int restored)
	{
		if (IsMyShip())
		{
			infoGUI.LiveIncrease(restored);
		}
		renderDamage(hitPoints);
	}
	
	/// <summary>
	/// The ship smokes while its armour is below 3, where the HUD's armour bar turns red.
	/// </summary>
	public void renderDamage(int hitPoints)
	{
		if (hitPoints < 3)
		{
			boosters.startSmoke();
		}
		else
		{
			boosters.stopSmoke();
		}
	}
	
	/// <summary>
	/// A mass-driver shell reaches ships and bots through targetHit; its fuze makes it a trigger
	/// near another player's ship, otherwise it arrives as a collision.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		MassDriverHit(other);
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		MassDriverHit(collision.collider);
	}
	
	private void MassDriverHit(Collider other)
	{
		MassDriverProjectile projectile = other.GetComponent<MassDriverProjectile>();
		if (projectile == null || projectile.ship == gameObject)
		{
			return;
		}
		if (tag == "AI")
		{
			projectile.targetHit(GetComponent<AI>());
		}
		else
		{
			projectile.targetHit(this);
		}
	}
}
