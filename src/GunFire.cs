/*
 * Spawns a gun's projectile when fire is called. Start takes the ship three parents up, stores its
 * view ID as instantiation data, and maps gunId to a resource path. Online, fire instantiates that
 * path over the network, and the projectile calls back into the matching effect method. Offline,
 * it clones the prefab, plays the effect itself and calls the projectile's StartSetup.
 */
using UnityEngine;

public class GunFire : MonoBehaviour {

	public int gunId;
	public GameObject projectile;
	public GameObject menuPrefab;
	private GameObject ship;
	private string projectileName;
	private object[] objs = new object[1];

	// Use this for initialization
	private void Start () {
		// Assumes the gun sits exactly three levels below the ship object.
		ship = transform.parent.parent.parent.gameObject;
		objs[0] = ship.GetComponent<PhotonView>().viewID;

		// A gunId other than 201, 202 or 203 leaves projectileName unset.
		switch(gunId){
		case 201:
			projectileName = "Projectiles/BeamStarter/Beam";
			break;
		case 202:
			projectileName = "Projectiles/MassDriver/massDriver_projectile";
			break;
		case 203:
			projectileName = "Projectiles/PlasmaCannon/plasmaCannon_projectile";
			break;
		default:
			break;
		}
	}

	public void fire() {
		if(!PlayerController.offlineMode){
			// Uses group 0. objs carries the shooter's view ID, which each projectile reads in
			// OnPhotonInstantiate.
			PhotonNetwork.Instantiate(projectileName, transform.position, transform.rotation, 0, objs);
		}else{
			GameObject newProjectile = Instantiate(projectile, transform.position, transform.rotation) as GameObject;
			switch(gunId){
			case 201:
				beamStarter();
				newProjectile.GetComponent<Beam>().StartSetup(ship);
				break;
			case 202:
				massDriver();
				newProjectile.GetComponent<MassDriverProjectile>().StartSetup(ship);
				break;
			case 203:
				plasmaCanon();
				newProjectile.GetComponent<PlasmaCanonProjectile>().StartSetup(ship);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Emits a burst from every child ParticleEmitter and plays the gun's AudioSource. The two
	/// methods below do the same thing.
	/// </summary>
	public void beamStarter() {
		ParticleEmitter[] emitters = gameObject.GetComponentsInChildren<ParticleEmitter>();
		foreach(var emitter in emitters){
			emitter.Emit();
		}
		audio.Play();
	}

	public void massDriver() {
		ParticleEmitter[] emitters = gameObject.GetComponentsInChildren<ParticleEmitter>();
		foreach(var emitter in emitters){
			emitter.Emit();
		}
		audio.Play();
	}

	public void plasmaCanon() {
		ParticleEmitter[] emitters = gameObject.GetComponentsInChildren<ParticleEmitter>();
		foreach(var emitter in emitters){
			emitter.Emit();
		}
		audio.Play();
	}
}
