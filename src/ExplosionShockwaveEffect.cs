using UnityEngine;
using System.Collections;

public class ExplosionShockwaveEffect : MonoBehaviour {
	
	
	public float time = 0.3f;
	public Vector3 size = new Vector3(2, 2, 2);
	
	
	private Hashtable ht_shockwaveEffect;
	
	
	// Use this for initialization
	void Start () {
		
		ht_shockwaveEffect = new Hashtable();
		ht_shockwaveEffect.Add("amount", size);
		ht_shockwaveEffect.Add("time", time);
		ht_shockwaveEffect.Add("oncomplete", "DestroyShockwaveEffect");
		ht_shockwaveEffect.Add("easetype", iTween.EaseType.linear);
		
		iTween.ScaleAdd(gameObject, ht_shockwaveEffect);
		
	}
	
	
	void DestroyShockwaveEffect() {
		
		if (enabled) {
			Destroy(gameObject);
		}
		
	}
}
