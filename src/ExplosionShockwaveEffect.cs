/*
 * Grows this object by size over time seconds with a linear iTween scale, then destroys it.
 */
using UnityEngine;
using System.Collections;

public class ExplosionShockwaveEffect : MonoBehaviour {
	
	
	public float time = 0.3f;
	public Vector3 size = new Vector3(2, 2, 2);
	
	
	private Hashtable tweenArgs;
	
	
	// Use this for initialization
	void Start () {
		
		tweenArgs = new Hashtable();
		tweenArgs.Add("amount", size);
		tweenArgs.Add("time", time);
		// iTween calls this method by name on the same object once the scale finishes.
		tweenArgs.Add("oncomplete", "DestroyShockwaveEffect");
		tweenArgs.Add("easetype", iTween.EaseType.linear);
		
		iTween.ScaleAdd(gameObject, tweenArgs);
		
	}
	
	
	void DestroyShockwaveEffect() {
		
		if (enabled) {
			Destroy(gameObject);
		}
		
	}
}
