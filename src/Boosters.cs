/*
 * Controls a ship's engine particles and sound. Start spawns boostersPrefab under boostersPos and
 * collects the emitters below it, then calls StopBoosters so everything starts off. StartBoosters
 * and StopBoosters, which are also callable as RPCs, toggle the emitters only on a change of state
 * but set the engine sound on every call. The Smoke emitter runs only when startSmoke has set the
 * smoke flag and the boosters are running.
 */
using System;
using UnityEngine;

public class Boosters : MonoBehaviour
{
	public GameObject boostersPrefab;

	public GameObject boostersPos;

	private bool boostersRunning;

	private GameObject instanBoosters;

	private bool smoke;

	public AudioSource engineSound;

	private ParticleEmitter[] childEmitters;

	private ParticleEmitter smokeEmitter;

	private void Start()
	{
		this.instanBoosters = (UnityEngine.Object.Instantiate(this.boostersPrefab, this.boostersPos.transform.position, this.boostersPos.transform.rotation) as GameObject);
		this.instanBoosters.transform.parent = this.boostersPos.transform;
		this.childEmitters = this.boostersPos.GetComponentsInChildren<ParticleEmitter>();
		// The state is marked as running so the StopBoosters guard passes and turns the emitters
		// off.
		this.boostersRunning = true;
		this.smoke = false;
		this.smokeEmitter = this.instanBoosters.transform.FindChild("Smoke").particleEmitter;
		this.StopBoosters();
	}

	[PunRPC]
	public void StartBoosters()
	{
		// Repeated calls while the boosters run do not reset the emitters.
		if (!this.boostersRunning)
		{
			foreach (ParticleEmitter emitter in this.childEmitters)
			{
				if (emitter.name == "Smoke")
				{
					if (this.smoke)
					{
						emitter.emit = true;
					}
				}
				else
				{
					emitter.emit = true;
				}
			}
			this.boostersRunning = true;
		}
		this.engineSound.enabled = true;
	}

	[PunRPC]
	public void StopBoosters()
	{
		if (this.boostersRunning)
		{
			foreach (ParticleEmitter emitter in this.childEmitters)
			{
				emitter.emit = false;
			}
			this.boostersRunning = false;
		}
		this.engineSound.enabled = false;
	}

	public void stopSmoke()
	{
		this.smoke = false;
		this.smokeEmitter.emit = false;
	}

	public void startSmoke()
	{
		this.smoke = true;
		if (this.boostersRunning)
		{
			this.smokeEmitter.emit = true;
		}
	}
}
