/*
 * Draws the local player's HUD: life, energy and optional shield bars, plus text labels. Each bar
 * is a clone of pBar whose width iTween animates by calling the private *BarSize methods by name.
 * A coroutine refreshes the labels every half second with lives, kills, ping and each enemy's name
 * and hit points. initBars must run before the LiveDown, Energy and Shield methods, because those
 * read mineFC and shieldUpgrade. OnDisable stops the coroutine, hides the labels and destroys the
 * bars.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InfoGUI : Photon.MonoBehaviour
{
	private GameObject[] players;
	private FireControl mineFC;
	private ShieldUpgrade shieldUpgrade;

	public Texture shieldTexture;
	public Texture chargeTexture;

	public float livesXShift;
	public float livesYShift;
	public float armorXShift;
	public float armorYShift;
	public float shieldXShift;
	public float shieldYShift;

	private float barLength;
	private List<GameObject> liveLine = new List<GameObject>();
	private List<GameObject> energyLine = new List<GameObject>();
	private List<GameObject> shieldLine = new List<GameObject>();

	public Rect enemiesInfo;
	public GameObject ltPanel;
	public GameObject rtPanel;

	private float q;
	public GameObject cargeMarker;
	public GameObject pBar;

	private GUITexture liveBar; 
	private GUITexture energyBar; 
	private GUITexture shieldBar; 
	private Rect pingLabelRect;
	public GUIText pingInfo;
	public GameManager gameManager;
	public GUIText infoText;
	public GUIText gameRoundInfo;

	private GameObject barObject;
	private GUITexture texture;
	private string hitPointsBar;
	private string enemiesText;
	private GameObject enemyObj;
	private object[] enemyData;
	private FireControl enemyFireControl;
	private string enemyName;

	private void Awake ()
	{
		// Offsets scale with screen height against an 800-pixel base. At a height of 1600,
		// livesXShift is -80 and barLength is 20 pixels per unit of value.
		livesXShift = -40*Screen.height/800f;
		armorXShift = -40*Screen.height/800f;
		shieldXShift = -40*Screen.height/800f;
		livesYShift = -28*Screen.height/800f;
		armorYShift = -58*Screen.height/800f;
		shieldYShift = -88*Screen.height/800f;
		barLength = 10 * Screen.height/800f;
	}

	private void OnEnable ()
	{
		// Labels and the refresh coroutine start only when online or in a game against AI;
		// otherwise the labels keep whatever active state they had.
		if (!PlayerController.offlineMode || gameManager.enableScript.gameWithAIFlag) {
			pingInfo.gameObject.active = true;
			infoText.gameObject.active = true;
			gameRoundInfo.gameObject.active = true;
			StartCoroutine ("UpdateGUILabels");
		}
	}

	private void OnDisable ()
	{
		StopCoroutine ("UpdateGUILabels");
		pingInfo.gameObject.active = false;
		infoText.gameObject.active = false;
		gameRoundInfo.gameObject.active = false;
		destroyBars ();
	}

	public void destroyBars ()
	{
		// Each bar is destroyed only if it exists; the shield bar is created only when the profile
		// has a shield.
		if (liveBar) {
			Destroy (liveBar.gameObject);
		}
		if (energyBar) {
			Destroy (energyBar.gameObject);
		}
		if (shieldBar) {
			Destroy (shieldBar.gameObject);
		}
	}

	public void initBars (FireControl mineFC)
	{
		this.mineFC = mineFC;
		shieldUpgrade = mineFC.GetComponent<ShieldUpgrade> ();
		barObject = Instantiate (pBar) as GameObject;
		liveBar = barObject.GetComponent<GUITexture> ();
		// The onupdate string must match a method name on this GameObject; renaming liveBarSize
		// breaks the animation silently. The bar grows from 0 to the current hit points.
		iTween.ValueTo (gameObject, 
			iTween.Hash ("from", 0, "to", mineFC.hitPoints, "onupdate", "liveBarSize", "easetype", iTween.EaseType.easeOutQuint));

		barObject = Instantiate (pBar) as GameObject;
		energyBar = barObject.GetComponent<GUITexture> ();
		iTween.ValueTo (gameObject, 
			iTween.Hash ("from", 0, "to", mineFC.cage, "onupdate", "energyBarSize", "easetype", iTween.EaseType.easeOutQuint));
		// shieldUpgrade is fetched in every case, but a shield bar is created and animated only
		// when the profile has a shield.
		if (PlayerController.myProfile.shield) {
			barObject = Instantiate (pBar) as GameObject;
			shieldBar = barObject.GetComponent<GUITexture> ();
			iTween.ValueTo (gameObject, 
				iTween.Hash ("from", 0, "to", shieldUpgrade.energy, "onupdate", "shieldBarSize", "easetype", iTween.EaseType.easeOutQuint));
		}
	}

	private void liveBarSize (float size)
	{
		if (liveBar != null) {
			// Width is value times barLength and height is kept; 4 hit points with a barLength of
			// 10 gives a 40-pixel-wide bar.
			liveBar.pixelInset = new Rect (livesXShift, livesYShift, size * barLength, liveBar.pixelInset.height);
		} 
	}

	private void energyBarSize (float size)
	{
		if (energyBar != null) {
			// The energy and shield bars take their height from liveBar, so liveBar has to exist
			// while they animate.
			energyBar.pixelInset = new Rect (armorXShift, armorYShift, size * barLength, liveBar.pixelInset.height);
		} 
	}

	private void shieldBarSize (float size)
	{
		if (shieldBar != null) {
			shieldBar.pixelInset = new Rect (shieldXShift, shieldYShift, size * barLength, liveBar.pixelInset.height);
		} 
	}

	/// <summary>
	/// hitPointsDiff is the amount already lost, so the bar shrinks from the old value to the new
	/// one. For example, hitPoints 2 and hitsDiff 3 animate from 5 to 2. Below 3 hit points the bar
	/// tints red over 0.3 s.
	/// </summary>
	public void LiveDown (int hitsDiff)
	{
		if (mineFC.hitPoints < 3) {
			iTween.ColorTo (liveBar.gameObject, 
				iTween.Hash ("r", 1f, "g", 0.2f, "b", 0.2f, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuint));
		}
		iTween.ValueTo (gameObject, 
				iTween.Hash ("from", mineFC.hitPoints + hitsDiff, "to", mineFC.hitPoints, "onupdate", "liveBarSize", "easetype", iTween.EaseType.easeOutQuint));
	}

	/// <summary>
	/// Same as LiveDown(1): animates a single-point loss.
	/// </summary>
	public void LiveDown ()
	{
		if (mineFC.hitPoints < 3) {
			iTween.ColorTo (liveBar.gameObject, 
				iTween.Hash ("r", 1f, "g", 0.2f, "b", 0.2f, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuint));
		}
		iTween.ValueTo (gameObject, 
			iTween.Hash ("from", mineFC.hitPoints + 1, "to", mineFC.hitPoints, "onupdate", "liveBarSize", "easetype", iTween.EaseType.easeOutQuint));
	}

	/// <summary>
	/// At 3 or more hit points the bar is tinted back to grey; it grows from hitPoints minus amount
	/// to hitPoints.
	/// </summary>
	public void LiveIncrease (int amount)
	{
		if (mineFC.hitPoints >= 3) {
			iTween.ColorTo (liveBar.gameObject, 
				iTween.Hash ("r", 0.5f, "g", 0.5f, "b", 0.5f, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuint));
		}
		iTween.ValueTo (gameObject, 
			iTween.Hash ("from", mineFC.hitPoints - amount, "to", mineFC.hitPoints, "onupdate", "liveBarSize", "easetype", iTween.EaseType.easeOutQuint));
	}

	public void EnergyDown ()
	{
		// Both this and EnergyUp expect mineFC.cage to be updated already, animating a one-unit
		// change ending at the current value.
		iTween.ValueTo (gameObject, 
			iTween.Hash ("from", mineFC.cage + 1, "to", mineFC.cage, "onupdate", "energyBarSize", "easetype", iTween.EaseType.easeOutQuint));
	}

	public void EnergyUp ()
	{
		iTween.ValueTo (gameObject, 
			iTween.Hash ("from", mineFC.cage - 1, "to", mineFC.cage, "onupdate", "energyBarSize", "easetype", iTween.EaseType.easeOutQuint));
	}

	public void EnergyIncrease (int amount)
	{
		iTween.ValueTo (gameObject, 
			iTween.Hash ("from", mineFC.cage - amount, "to", mineFC.cage, "onupdate", "energyBarSize", "easetype", iTween.EaseType.easeOutQuint));
	}

	public void ShieldDown ()
	{
		// Shield animations likewise end at the already-updated shieldUpgrade.energy.
		iTween.ValueTo (gameObject, 
			iTween.Hash ("from", shieldUpgrade.energy + 1, "to", shieldUpgrade.energy, "onupdate", "shieldBarSize", "easetype", iTween.EaseType.easeOutQuint));
	}

	public void ShieldUp ()
	{
		iTween.ValueTo (gameObject, 
			iTween.Hash ("from", shieldUpgrade.energy - 1, "to", shieldUpgrade.energy, "onupdate", "shieldBarSize", "easetype", iTween.EaseType.easeOutQuint));
	}

	void ShieldIncrease (int amount)
	{
		iTween.ValueTo (gameObject, 
			iTween.Hash ("from", shieldUpgrade.energy - amount, "to", shieldUpgrade.energy, "onupdate", "shieldBarSize", "easetype", iTween.EaseType.easeOutQuint));
	}

	IEnumerator UpdateGUILabels ()
	{
		// Skips the frame in which OnEnable started the coroutine, so the first refresh runs on
		// the following frame.
		yield return null;
		while (true) {

			gameRoundInfo.text = "Lives " + gameManager.getPlayerLives (PlayerController.myProfile.name) +
			"\nKilled " + PlayerController.myProfile.killed;
			pingInfo.text = "PING  " + TechStat.currentPing;

			// The ping turns red only when strictly above the limit; a ping equal to the limit
			// stays white.
			if (TechStat.currentPing > RocketConfigParams.pingLimitVal) {
				pingInfo.color = Color.red;
			} else {
				pingInfo.color = Color.white;
			}
			
			enemiesText = string.Empty;
			// Each enemiesVal entry maps a player name to an object array holding that enemy's
			// FireControl at index 0.
			foreach (DictionaryEntry p in gameManager.enemiesVal) {
				enemyData = (object[])p.Value;
				enemyFireControl = (FireControl)enemyData [0];
				enemyName = (string)p.Key;

				// Names are cut to 8 characters, so "Commander" shows as "Commande".
				if (enemyName.Length > 8) {
					enemyName = enemyName.Substring (0, 8);
				}
				hitPointsBar = string.Empty;

				// One "|" is drawn per hit point; zero or negative hit points give an empty bar.
				for (int i = 0; i < enemyFireControl.hitPoints; i++) {
					hitPointsBar += "|";
				}
				enemiesText += enemyName + " " + hitPointsBar + "\n";
			}

			infoText.text = enemiesText;
			// The loop only ends through the StopCoroutine call in OnDisable, which works because
			// the coroutine was started by its string name.
			yield return new WaitForSeconds (0.5f);
		} 
	}

}
