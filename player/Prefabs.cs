// The prefabs of the game, built once per process: those the scripts load by Resources path ("Player",
// "Shield", "Projectiles/...", "Bonuses/...") and those the scene's inspector fields pointed at
// (registered under "prefab/" + name, so they are assets and never live scene objects).
using System;
using UnityEngine;
using static Player.Scenes;

namespace Player {

public static class Prefabs {
	public static GameObject player, shield, alien, wandarPoint, levelMessage, bar, playerBlip, enemyBlip, bonusBlip, avatarModel;
	public static Rigidbody asteroid;
	public static CountdownEffect countdown;
	public static GameObject[] guns, shipModels, weaponModels, perkModels, worldEdges, spaces;

	internal static void Build() {
		// effects: they grow for a moment and remove themselves
		var explosion = Effect("Explosion", 1f);
		var miniExplosion = Effect("MiniExplosion", 0.5f);
		var flash = Effect("Flash", 0.5f);

		// HUD pieces and messages
		playerBlip = Prefab("PlayerBlip", null, go => Pad(go, "playerBlip", 0, 0, 6, 6));
		enemyBlip = Prefab("EnemyBlip", null, go => Pad(go, "enemyBlip", 0, 0, 6, 6));
		bonusBlip = Prefab("BonusBlip", null, go => Pad(go, "bonusBlip", 0, 0, 6, 6));
		bar = Prefab("Bar", null, go => Pad(go, "bar", 0, 0, 0, 8));
		countdown = Prefab("CountdownEffect", null, go => { Label(go, ""); go.AddComponent<CountdownEffect>(); }).GetComponent<CountdownEffect>();
		levelMessage = Prefab("LevelMessage", null, go => Label(go, ""));
		var bonusMessage = Prefab("BonusMessage", null, go => {
			var points = go.AddComponent<GUIPointsMultiplier>();
			points.Text = Obj("Text", go).AddComponent<TextMesh>();
			points.MovementAmount = new Vector3(0, 0, 5);
		});

		// models: blank meshes; a ship's hull breaks apart (its Exploder child) when it is destroyed
		shipModels = new GameObject[6];
		for (int i = 0; i < 6; i++)
			shipModels[i] = Prefab("Ship" + (301 + i), null, go => {
				Model(go);
				go.tag = "Exploder";	// stays when the rest of the shell is switched off
				Obj("Exploder", go).AddComponent<Exploder.ExploderObject>();
			});
		weaponModels = new[] { Prefab("GunModel201", null, Model), Prefab("GunModel202", null, Model), Prefab("GunModel203", null, Model) };
		perkModels = new[] { Prefab("PerkModel101", null, Model), Prefab("PerkModel102", null, Model) };
		avatarModel = Prefab("AvatarModel", null, Model);

		// the shield put round a ship by the perk or the bonus
		shield = Prefab("Shield", "Shield", go => {
			go.tag = "Shield";
			go.AddComponent<PhotonView>();
			Model(go);
			Sphere(go, 4f, true);
			var s = go.AddComponent<Shield>();
			s.shieldUpEffect = s.shieldDownEffect = flash;
		});

		// the projectiles of guns 201-203, and the guns that fire them
		var beam = Prefab("Beam", "Projectiles/BeamStarter/Beam", go => {
			Projectile(go, true);
			var b = go.AddComponent<Beam>();
			b.miniExplosion = miniExplosion;
			b.miniExplosionSound = Art.Clip("MiniExplosion");
			b.targetHitExplosion = explosion.transform;
		});
		var massDriver = Prefab("massDriver_projectile", "Projectiles/MassDriver/massDriver_projectile", go => {
			Projectile(go, false);
			go.AddComponent<Light>();
			go.AddComponent<ParticleEmitter>();
			var m = go.AddComponent<MassDriverProjectile>();
			m.miniExplosion = miniExplosion;
			m.miniExplosionSound = Art.Clip("MiniExplosion");
			var fuze = Obj("Fuze", go);
			m.fuzeCollider = Sphere(fuze, 1.5f, true);
			var t = fuze.AddComponent<Trigger>();
			t.colliderItem = go.collider;
			t.massDriverProjectile = m;
		});
		var plasma = Prefab("plasmaCannon_projectile", "Projectiles/PlasmaCannon/plasmaCannon_projectile", go => {
			Projectile(go, true);
			var p = go.AddComponent<PlasmaCanonProjectile>();
			p.miniExplosion = miniExplosion;
			p.miniExplosionSound = Art.Clip("MiniExplosion");
		});
		var projectiles = new[] { beam, massDriver, plasma };
		guns = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			int id = 201 + i;
			guns[i] = Prefab("Gun" + id, null, go => {
				Model(go);
				go.AddComponent<AudioSource>().clip = Art.Clip("Shot" + id);
				Obj("Muzzle", go).AddComponent<ParticleEmitter>();
				var g = go.AddComponent<GunFire>();
				g.gunId = id;
				g.projectile = projectiles[id - 201];
			});
		}

		// the ship: input, camera, combat, boosters and perks; the gun sits on shell/launchPos
		var boosters = Prefab("Boosters", null, go => {
			Obj("Flame", go).AddComponent<ParticleEmitter>();
			Obj("Smoke", go).AddComponent<ParticleEmitter>();
		});
		var insignia = Prefab("Insignia", null, go => go.AddComponent<Light>()).transform;
		var insignia2 = Prefab("Insignia2", null, go => go.AddComponent<Light>()).transform;
		player = Prefab("Player", "Player", go => {
			go.tag = "Player";
			go.AddComponent<PhotonView>();
			go.AddComponent<Rigidbody>().useGravity = false;
			var box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(4, 2, 5);
			box.isTrigger = true;	// until ShipControl.UnlockShip makes it solid
			var shell = Obj("shell", go);
			var launchPos = Obj("launchPos", shell);
			launchPos.transform.localPosition = new Vector3(0, 0, 2);
			var beacon = Obj("beacon", shell);
			beacon.AddComponent<Light>();
			var boosterPos = Obj("boosterPos", shell);
			boosterPos.transform.localPosition = new Vector3(0, 0, -2);
			var dust = Obj("SpaceDust", go);
			dust.AddComponent<ParticleEmitter>();
			var engine = go.AddComponent<AudioSource>();
			engine.clip = Art.Clip("Engine");

			var network = go.AddComponent<ShipNetwork>();
			var control = go.AddComponent<ShipControl>();
			var camera = go.AddComponent<CameraControl>();
			var fire = go.AddComponent<FireControl>();
			var ship = go.AddComponent<Ship>();
			var b = go.AddComponent<Boosters>();
			var networkRigidbody = go.AddComponent<ShipNetworkRigidbody>();
			var shieldUpgrade = go.AddComponent<ShieldUpgrade>();
			var energyReload = go.AddComponent<EnergyReloadPerk>();
			var ai = go.AddComponent<AI>();
			control.enabled = camera.enabled = shieldUpgrade.enabled = energyReload.enabled = ai.enabled = false;
			network.insignia = insignia;
			network.insignia2 = insignia2;
			network.shell = shell.transform;
			network.beacon = beacon.transform;
			network.boosterPos = boosterPos.transform;
			network.launchPos = launchPos.transform;
			network.spaceDustParticles = ship.spaceDustParticles = dust;
			network.respawnEffect = flash;
			network.shieldUpgrade = shieldUpgrade;
			network.energyReloadPerk = energyReload;
			network.networkRigidbody = networkRigidbody;
			network.ai = ai;
			control.boosters = ai.boosters = b;
			fire.explosionPrefab = explosion;
			fire.shell = shell;
			b.boostersPrefab = boosters;
			b.boostersPos = boosterPos;
			b.engineSound = engine;
			shieldUpgrade.shieldPrefab = shield;
		});

		// battle pieces: aliens of the training waves, asteroids, the bots' wander points, bonuses
		alien = Prefab("Alien", null, go => {
			go.tag = "Alien";
			Model(go);
			var r = go.AddComponent<Rigidbody>();
			r.useGravity = false;
			r.mass = 0.05f;	// Alien.init's impulse (at most 2) then crosses the field in about 20 s
			Sphere(go, 2f, false);
			go.AddComponent<Alien>().explosion = explosion.transform;
		});
		asteroid = Prefab("Asteroid", null, go => {
			go.tag = "Asteroid";
			Model(go);
			var r = go.AddComponent<Rigidbody>();
			r.useGravity = false;
			r.mass = 20;
			Sphere(go, 4f, false);
			go.AddComponent<Asteroid>();
		}).rigidbody;
		wandarPoint = Prefab("WandarPoint", null, go => go.tag = "WandarPoint");
		foreach (var name in new[] { "BonusArmor", "BonusShield" })
			Prefab(name, "Bonuses/" + name, go => {
				go.tag = "Bonus";
				go.AddComponent<PhotonView>();
				Model(go);
				Sphere(go, 3f, true);
				go.AddComponent<AudioSource>().clip = Art.Clip(name);
				var bonus = name == "BonusArmor" ? (BonusAbstract)go.AddComponent<BonusArmor>() : go.AddComponent<BonusShield>();
				if (bonus is BonusShield bs) bs.shieldPrefab = shield;
				bonus.message = bonusMessage;
				bonus.shine = Obj("Shine", go);
				bonus.rings = Obj("Rings", go).AddComponent<ParticleRings>();
			});

		// the arenas: square edges for "e4" (and any other level), "e3" and "e6", and a space with stars for each
		worldEdges = new GameObject[3];
		spaces = new GameObject[3];
		string[] levels = { "", "E3", "E6" };
		for (int i = 0; i < 3; i++) {
			worldEdges[i] = Prefab("WorldEdges" + levels[i], null, go => {
				var edges = go.AddComponent<WorldEdges>();
				edges.up = Edge(go, "up");
				edges.down = Edge(go, "down");
				edges.left = Edge(go, "left");
				edges.right = Edge(go, "right");
			});
			spaces[i] = Prefab("Space" + levels[i], null, go => {
				go.AddComponent<Renderer>();
				Obj("Stars", go).AddComponent<ParticleEmitter>().enabled = false;
			});
			spaces[i].SetActive(false);	// shown by EnableScript.startBattle
		}
	}

	// A prefab asset named name, filled by fill, registered under path (or "prefab/" + name).
	static GameObject Prefab(string name, string path, Action<GameObject> fill) {
		var go = new GameObject(name);
		fill(go);
		Engine.RegisterPrefab(path ?? "prefab/" + name, go);
		return go;
	}

	static GameObject Effect(string name, float time) {
		return Prefab(name, null, go => {
			go.tag = "Explosion";
			go.AddComponent<ExplosionShockwaveEffect>().time = time;
		});
	}

	static void Model(GameObject go) { go.AddComponent<Renderer>(); }

	static SphereCollider Sphere(GameObject go, float radius, bool trigger) {
		var s = go.AddComponent<SphereCollider>();
		s.radius = radius;
		s.isTrigger = trigger;
		return s;
	}

	static void Projectile(GameObject go, bool trigger) {
		go.AddComponent<PhotonView>();
		Model(go);
		go.AddComponent<Rigidbody>().useGravity = false;
		Sphere(go, 0.5f, trigger);
	}

	// A wall of the arena: hidden until the battle starts, solid, tagged "Border".
	static GameObject Edge(GameObject parent, string name) {
		var go = Obj(name, parent, "Border");
		go.AddComponent<Renderer>().enabled = false;
		go.AddComponent<BoxCollider>();
		return go;
	}
}
}
