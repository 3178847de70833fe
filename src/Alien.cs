 /*
  * Moves one alien across the field toward a point on the opposite side and registers it with
  * GameManager on Start. It counts border crossings to detect when it leaves the field. It then
  * reports either an interception (Hit) or a breakthrough to AliensWaves and destroys itself
  * locally or over the network.
  */
 using UnityEngine;

public class Alien : MonoBehaviour {
	Vector3 finishPosition;
	Vector3 direction;
	Vector3 directionVelocity;
	public GameManager gameManager;
	int borderCrossings = 0;
	AliensWaves aliensWaves;
	public Transform explosion;
	private int id;

	public int idVal {
		get { return this.id; }
	}

	public void init(Vector3 finishPosition, int alienId) {
		this.id = alienId;
		this.finishPosition = finishPosition;
		// The direction is the difference of two unit vectors, so its length, and with it the
		// impulse, ranges from 0 to 2.
		direction = finishPosition.normalized - transform.position.normalized;
		rigidbody.AddForce(direction, ForceMode.Impulse);
	}

	void Start () {
		GameObject codeGameObj = GameObject.Find("Code_game");
		this.aliensWaves = codeGameObj.GetComponent<AliensWaves>();
		this.gameManager = codeGameObj.GetComponent<GameManager>();
		this.gameManager.addAlien(this.id, this.gameObject);
	}

	void FixedUpdate() {

		// The sphere also finds the alien's own collider, so more than one hit means something
		// else is near.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, transform.GetComponent<SphereCollider>().radius + 2f);
		if (hitColliders.Length > 1) {

			foreach (Collider col in hitColliders) {
				if (col.tag == "Border" && transform.collider.isTrigger == false) {
					transform.collider.isTrigger = true;
				}
			}
		} else {
			if (transform.collider.isTrigger == true) {
				// A crossing counts when the alien clears the border area, so entering and then
				// leaving the field makes two.
				borderCrossings++;
				transform.collider.isTrigger = false;

				if (borderCrossings == 2) {
					this.leaveBattlefield();
				}
			}
		}
	}

	void OnCollisionEnter(Collision collision) {
		Debug.Log("OnCollisionEnter");
		if (Vector3.Dot(rigidbody.velocity.normalized, direction) < 1.5f) {
			Invoke("Correction", 5f);
		}
	}

	void Correction() {
		rigidbody.AddForce(direction, ForceMode.Impulse);
	}

	public void Hit(PhotonView shipView) {
		this.aliensWaves.alienIntercept();
		Instantiate(this.explosion, this.transform.position, Quaternion.identity);
		this.gameManager.removeAlien(this.id);
		DestroyObj();
	}

	void leaveBattlefield() {
		this.collider.enabled = false;
		this.aliensWaves.alienBreakthrough();
		this.gameManager.removeAlien(this.id);
		// By this point the collider is off and the alien is no longer registered, so it persists
		// for five seconds untracked.
		Invoke("DestroyObj", 5);
	}
	
	void DestroyObj() {
		if (this.gameManager.isOfflineMode) {
			Destroy(this.gameObject);
		} else {
			PhotonNetwork.Destroy(this.gameObject);
		}
	}
}
