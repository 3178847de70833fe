/*
 * Switches the particle emitter on when enabled and off again after delay seconds.
 */
using UnityEngine;

public class StarsBg : MonoBehaviour {

	public float delay=10;
	
	void StarsStop() {
		gameObject.particleEmitter.enabled=false;
	}

	void OnEnable () {
		gameObject.particleEmitter.enabled=true;
		Invoke("StarsStop",delay);
	}
} // end StarsBg
