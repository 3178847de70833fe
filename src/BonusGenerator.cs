/*
 * Spawns armor and shield bonuses at random times and in free spots, either on the master client
 * or offline in a game with AI. Each type may appear up to bonusLimitVal times, and RespawnBonus
 * schedules another while the count allows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BonusGenerator : MonoBehaviour
{
	public GameManager gameManager;
	private Dictionary<string, int> bonusLimit;

    void OnEnable() {
		if (PhotonNetwork.isMasterClient || (this.gameManager.isOfflineMode && this.gameManager.enableScript.gameWithAIFlag)) {
			StartCoroutine(ShowBonus("BonusArmor"));
			StartCoroutine(ShowBonus("BonusShield"));
			// The dictionary can be filled after the coroutines start, because each coroutine
			// waits before touching it.
			this.bonusLimit = new Dictionary<string, int>();
			this.bonusLimit.Add("BonusArmor", RocketConfigParams.bonusLimitVal);
			this.bonusLimit.Add("BonusShield", RocketConfigParams.bonusLimitVal);
		}
    }
	
	public void RespawnBonus(string bonusName) {
		if (this.bonusLimit[bonusName] > 0) {
			StartCoroutine(ShowBonus(bonusName));
		}
	}
    
    IEnumerator ShowBonus(string bonusName)
    {
		Debug.Log("ShowBonus: " + bonusName);
        // The delay is drawn between the configured minimum and maximum respawn times.
        float time = Random.Range(RocketConfigParams.minBonusRespawnTimeVal, RocketConfigParams.maxBonusRespawnTimeVal);
		Debug.Log("time: " + time);
        yield return new WaitForSeconds(time);
		Debug.Log("do spawnPosition");
		Vector3 spawnPosition;
		do {
			spawnPosition = this.gameManager.getSpawnPosition((string)NetworkController.expectedCustomRoomProperties["level"]);
		} while( Physics.CheckSphere(spawnPosition, 7f) );
		Debug.Log("spawnPosition: " + spawnPosition);

		if (!this.gameManager.isOfflineMode) {
        	// Online, the bonus is a Photon scene object. Both paths load it from Resources under
        	// Bonuses.
        	PhotonNetwork.InstantiateSceneObject("Bonuses/" + bonusName, spawnPosition, Quaternion.Euler(0, 180, 0), 0, null);
		} else {
			Instantiate(Resources.Load("Bonuses/" + bonusName, typeof(GameObject)), spawnPosition, Quaternion.Euler(0, 180, 0));
		}
        this.bonusLimit[bonusName] -= 1;
		Debug.Log(bonusName +": " + this.bonusLimit[bonusName]);
    }
}
