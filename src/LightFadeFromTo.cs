/*
 * Tweens the attached light's intensity from FadeFromValue to FadeToValue over FadeToTime seconds,
 * with iTween passing each value to UpdateLight.
 */
using UnityEngine;

public class LightFadeFromTo : MonoBehaviour {
	
	
	public float FadeFromValue;
	public float FadeToValue;
	public float FadeToTime = 1.0f;
	
	
	// Use this for initialization
	void Start () {
		
		iTween.ValueTo(gameObject, iTween.Hash("from", FadeFromValue, "to", FadeToValue, "time", FadeToTime, "onupdate", "UpdateLight"));
		
	}
	
	
	void UpdateLight(float value) {
	
		light.intensity = value;
		
	}
	
	
}
