/*
 * Lifts an asteroid to a target height. moveToY pushes it up with its horizontal position locked.
 * In offline mode, a check every 0.2 s freezes it once it reaches that height.
 */
using UnityEngine;
using System.Collections;

public class Asteroid : MonoBehaviour {
	
	private float targetYPos = 0;

	void Start () {
		if (PlayerController.offlineMode) {
			StartCoroutine("CheckPosition");
		}
	}

	public void moveToY(float yPos) {
		this.targetYPos = yPos;
		if (this.rigidbody.position.y < this.targetYPos) {
			this.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
					
			this.rigidbody.AddForce(Vector3.up * 200, ForceMode.Impulse);
		}
	}

	IEnumerator CheckPosition() {
		while (true) {
			if (this.rigidbody.position.y >= this.targetYPos) {
				this.rigidbody.constraints = RigidbodyConstraints.FreezePosition;
			}
			yield return new WaitForSeconds(0.2f);
		}
	}
}
