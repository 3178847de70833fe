/*
 * A minimap. OnEnable creates the player blip and empty blip tables; callers then add and remove
 * alien, enemy and bonus blips keyed by the same keys GameManager uses in aliensVal, enemiesVal
 * and bonusesVal. Every frame, Update places each blip by mapping world x/z onto a square in the
 * screen's upper-right corner. Update looks up a blip for every entry in those tables, so a blip
 * must be added before its entity appears there. OnDisable destroys every blip.
 */
using UnityEngine;
using System.Collections;

public class Radar:MonoBehaviour
{

	public GameManager gameManager;

	public Texture radarTexture;
	public Texture playerTexture;
	public Texture enemyTexture;
	public Texture bonusTexture;

	public GameObject playerBlipPrefab;
	public GameObject enemyBlipPrefab;
	public GameObject bonusBlipPrefab;

	private GUITexture playerBlip;
	private Hashtable aliensBlips;
	private Hashtable bonusesBlips;
	private Hashtable enemiesBlips;
	private object[] enemyData;
	private Transform enemyTransform;
	private GameObject go;

	public float mapSize;
	public float blipSize;
	private Vector2 mapCenter;
	private float worldSize;

	private float xShift;
	private float yShift;

	private GameObject[] gos;
	private float q;

	public void addAlienBlip (int id)
	{
		GameObject blipObject = Instantiate (enemyBlipPrefab) as GameObject;
		aliensBlips.Add(id, blipObject.GetComponent<GUITexture>());
	}

	public void addEnemyBlip (string key)
	{
		GameObject blipObject = Instantiate (enemyBlipPrefab) as GameObject;
		enemiesBlips.Add(key, blipObject.GetComponent<GUITexture>());
	}

	public void addBonusBlip (string key)
	{
		GameObject blipObject = Instantiate (bonusBlipPrefab) as GameObject;
		bonusesBlips.Add(key, blipObject.GetComponent<GUITexture>());
	}

	/// <summary>
	/// removeAlienBlip and removeBonusBlip expect the key to be present; removeEnemyBlip ignores
	/// unknown keys and tables not yet created.
	/// </summary>
	public void removeAlienBlip (int id)
	{
		GUITexture blip =(GUITexture) aliensBlips[id];
		Destroy(blip.gameObject);
		aliensBlips.Remove(id);
	}

	public void removeEnemyBlip (string key)
	{
		if (enemiesBlips!=null && enemiesBlips.ContainsKey(key)) {
			GUITexture blip = (GUITexture)enemiesBlips [key];
			Destroy (blip.gameObject);
			enemiesBlips.Remove (key);
		}
	}

	public void removeBonusBlip (string key)
	{
		GUITexture blip =(GUITexture) bonusesBlips[key];
		Destroy(blip.gameObject);
		bonusesBlips.Remove(key);
	}

	public void removePlayerBlip ()
	{
		Destroy (playerBlip.gameObject);
	}

	void Start ()
	{
		// mapSize is scaled to an 800-pixel reference height, and blips are one thirtieth of the
		// map. A mapSize of 200 at a height of 1600 becomes 400, giving a blipSize of about 13.3
		// and a mapCenter of (200, 1400).
		mapSize = mapSize * Screen.height/800f;
		blipSize = mapSize / 30f;
		mapCenter = new Vector2 (mapSize / 2f, Screen.height - mapSize / 2f);
		worldSize = RocketConfigParams.fieldSizeVal;

		q = 0.15f * Screen.width * 2.539f;
		// xShift pushes the map against the right edge of the screen.
		xShift = Screen.width - mapSize;
		yShift = Screen.height - mapSize - 70*Screen.height/800f;
	}

	void OnEnable ()
	{
		GameObject blipObject = Instantiate (playerBlipPrefab) as GameObject;
		playerBlip = blipObject.GetComponent<GUITexture> ();
		aliensBlips = new Hashtable ();
		bonusesBlips = new Hashtable ();
		enemiesBlips = new Hashtable ();
	}

	void OnDisable ()
	{
		removePlayerBlip ();
		// Alien blips are destroyed only in "waves" mode, the same condition under which Update
		// positions them.
		if (gameManager.gameMode == "waves") {
			foreach(DictionaryEntry p in aliensBlips){
				// Destroying inside the loop does not modify the Hashtable, so the enumeration
				// stays valid; the tables are replaced with new ones on the next OnEnable.
				GUITexture blip =(GUITexture) aliensBlips[p.Key];
				Destroy(blip.gameObject);
			}
		}
		foreach(DictionaryEntry p in bonusesBlips){
			GUITexture blip =(GUITexture) bonusesBlips[p.Key];
			Destroy(blip.gameObject);
		}
		foreach(DictionaryEntry p in enemiesBlips){
			GUITexture blip =(GUITexture) enemiesBlips[p.Key];
			Destroy(blip.gameObject);
		}
	}

	void Update ()
	{
		if (gameManager.myShipTransformVal != null) {
			PosBlip (gameManager.myShipTransformVal.position, playerBlip, blipSize);
		}

		foreach (DictionaryEntry p in gameManager.enemiesVal) {
			enemyData = (object[])p.Value;
			enemyTransform = (Transform)enemyData[1];
			PosBlip (enemyTransform.position, (GUITexture) enemiesBlips[p.Key], blipSize);
		}
		foreach (DictionaryEntry p in gameManager.bonusesVal) {
			go = (GameObject)p.Value;
			// Bonus blips are drawn at three times the normal blip size.
			PosBlip (go.transform.position, (GUITexture) bonusesBlips[p.Key], blipSize*3);			
		}

		if (gameManager.gameMode == "waves") {
			foreach (DictionaryEntry p in gameManager.aliensVal) {
				go = (GameObject)p.Value;
				PosBlip (go.transform.position, (GUITexture) aliensBlips[p.Key], blipSize);			
			}
			
		}
	}

	private void PosBlip (Vector3 pos, GUITexture tex, float size)
	{
		// World x and z are divided by the field size, with z negated for screen up. Only points
		// strictly within ±0.5 of the centre move their blip; outside that range the blip keeps
		// its last position. With worldSize 1000 and mapSize 400, position (250, 0, -100) gives
		// offsets of 90 and 36 pixels.
		float tx = pos.x / worldSize;
		float ty = pos.z / worldSize;
		ty = -ty;
		if (tx > -0.50f && tx < 0.50f && ty > -0.50f && ty < 0.50f) {
			// Scaling by 0.9 of mapSize keeps a margin inside the map edge.
			tx *= mapSize * 0.9f;
			ty *= mapSize * 0.9f;

			tex.pixelInset = new Rect (
				mapCenter.x + tx + xShift,
				(mapCenter.y - ty - 70*Screen.height/800f/2f),
				size,
				size);
		}
	}
}
