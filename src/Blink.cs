/*
 * Makes the attached Light flicker by sampling Perlin noise along time and mapping it between
 * minIntensity and maxIntensity.
 */
using System;
using UnityEngine;

public class Blink : MonoBehaviour
{
	private Light light;

	public float minIntensity = 0.1f;

	public float maxIntensity = 4f;

	private float noiseRow;

	private void Start()
	{
		this.light = base.GetComponent<Light>();
		// A random row keeps separate lights out of step.
		this.noiseRow = UnityEngine.Random.Range(0f, 65535f);
	}

	private void Update()
	{
		float t = Mathf.PerlinNoise(this.noiseRow, Time.time);
		this.light.intensity = Mathf.Lerp(this.minIntensity, this.maxIntensity, t);
	}
}
