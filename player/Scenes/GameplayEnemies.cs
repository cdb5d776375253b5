// The Gameplay Scene's foes and friends: enemy kinds with their turrets, enemy projectiles and hazards in the
// ObjectPool, wingmen (Resources Wingmen/...), the edge teleporters, the barrage turrets and the screen lasers; and
// what the objectives hold for them (EnemyComponent waves, pilot clones, allies, starting wingmen).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class GameplayScene
{
	/// <summary>The scene part: pool prefabs, wingmen, teleporters, barrage and screen lasers.</summary>
	static void Foes(EnemyManager em, PlayerManager pm, ObjectPool pool, Transform rig)
	{
		em.clones = new List<GameObject>();
		Add<EnemyMarker>(pm.playerPoint);
		// The hit explosion gets no Resources path. It reaches the game only through the pool list
		// at the end of this block.
		var hit = Prefab("PAPER_Explosion_Enemy");
		Add<SphereCollider>(hit).isTrigger = true;
		Add<Explosion>(hit);
		// After the PAPER prefix, these names match the "_..." projectile strings that the enemy
		// weapons below name.
		EnemyShot<EnemyBullet>("Bullet_Enemy", 0.5f);
		EnemyShot<EnemyMissile>("MissilesDefault_Enemy", 1);
		EnemyShot<EnemyMissile>("MissilesGuided_Enemy", 1);
		var beam = Prefab("PAPER_LaserBeam_Enemy", "EnemyProjectiles/PAPER/PAPER_LaserBeam_Enemy");
		Add<LineRenderer>(beam);
		var lb = Add<LaserBeam>(beam);
		// The beam's collider is a separate prefab with its own trigger box.
		lb.colliderPrefab = Prefab("LaserCollider");
		Add<BoxCollider>(lb.colliderPrefab).isTrigger = true;
		Add<LaserCollider>(lb.colliderPrefab);
		// Mines, ions and Sebastian's missiles get no Resources path and reach the game only
		// through the pool list.
		var mine = EnemyShot<EnemyMine>("Mine_Enemy", 3, false);
		var ion = EnemyShot<LaserIon>("Ion_Enemy", 5, false);
		var seb = EnemyShot<EnemyMissile>("MissilesGuided_Sebastian", 1, false);
		var turret = Prefab("PAPER_RotatingTurret");
		// The rotating turret has a lifespan of 5 and carries one laser child, which may fire from
		// the start.
		Add<LaserRotation>(turret).lifespan = 5;
		var rl = Add<RotatingLaserType>("Laser", turret.transform);
		rl.canFire = true;
		rl.weapon = Gun(WeaponType.ENERGY, "_LaserBeam_Enemy", 0, 1, 0, 0, Muzzle(rl.transform));
		// Concat keeps the pool's existing prefabs and appends these five.
		pool.objectPrefabs = pool.objectPrefabs.Concat(new[] { hit, mine.gameObject, ion.gameObject, seb.gameObject, turret }).ToArray();

		foreach (var t in new[] { "COMBAT", "ROGUE", "SHIELD", "SUPERCLONE" })
		{
			var g = Prefab("Wingman_" + t, "Wingmen/Wingman_" + t);
			// The cast gives the conditional a single type. Every kind then gets the same body,
			// armor 50, power 10 and speed 100.
			var w = t == "COMBAT" ? Add<WingmanCombat>(g) : t == "ROGUE" ? Add<WingmanRogue>(g) : t == "SHIELD" ? (Wingman)Add<WingmanShield>(g) : Add<WingmanSuperClone>(g);
			Body(w, "Wingman");
			// A wingman's target starts as its own transform, with identity rotations.
			w.targetPos = g.transform;
			w.targetRot = w.modelRot = Quaternion.identity;
			w.Armor = 50; w.Power = 10; w.speed = 100;
			var wp = Obj("Weapon", g.transform);
			Obj("WingmanCenter", wp.transform); Obj("WingmanMissile", wp.transform);
			w.shieldObject = Obj("Shield", g.transform, false);
			if (w is WingmanSuperClone sc)
			{
				sc.spawnParticles = Obj("SpawnParticles", g.transform, false);
				// PlaneSlots returns the Plane, whose first child is Weapon. Its four slots become
				// the super clone's shot spawns.
				var slots = PlaneSlots(g.transform).transform.GetChild(0);
				sc.weapon.shotSpawn = Fill(4, slots.GetChild);
			}
		}

		var tp = Add<TeleporterControl>("Teleporters");
		tp.Dist = 200;
		var edges = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			// Top, Bottom, Left and Right are thin triggers tagged Boundary, turned 180, 0, 90 and
			// -90 degrees.
			var e = Add<BoxCollider>(new[] { "Top", "Bottom", "Left", "Right" }[i], tp.transform);
			e.isTrigger = true;
			e.size = new Vector3(1, 20, 2);
			e.tag = "Boundary";
			e.transform.rotation = Quaternion.Euler(0, new[] { 180, 0, 90, -90 }[i], 0);
			// The Exit is each edge's only child, 10 units ahead along the edge's facing.
			Obj("Exit", e.transform).transform.localPosition = new Vector3(0, 0, 10);
			edges[i] = e.transform;
		}
		tp.top = edges[0]; tp.bottom = edges[1]; tp.left = edges[2]; tp.right = edges[3];
		for (int i = 0; i < 4; i++)
		{
			var et = Add<EnemyTeleporter>(edges[i].gameObject);
			// Top and bottom edges get Horizontal; left and right edges get Vertical.
			et.direction = i < 2 ? dir.Horizontal : dir.Vertical;
			// i ^ 1 pairs 0 with 1 and 2 with 3. So Top leads to Bottom's Exit, Left to Right's,
			// and back.
			et.exit = edges[i ^ 1].GetChild(0);
		}

		var bm = Add<BarrageManager>("BarrageManager", rig);
		// The barrage sits under the rig at GameController.yValue.
		bm.transform.localPosition = new Vector3(0, GameController.yValue, 0);
		// missile launchers on the four sides, facing in; bullet turrets at the corners, aiming at the player
		BarrageTurret Launcher(string name, Vector3 at, float yaw, WeaponType type)
		{
			var b = Add<BarrageTurret>(name, bm.transform);
			b.transform.localPosition = at;
			b.transform.localRotation = Quaternion.Euler(0, yaw, 0);
			// Launchers fire rank 1 guided missiles every 0.5 at speed 60 with lifespan 5. Turrets
			// fire rank 0 bullets every 0.2 at speed 80 with lifespan 2.
			b.weapon = type == WeaponType.MISSILE ? Gun(type, "_MissilesGuided_Enemy", 1, 0.5f, 60, 5, Muzzle(b.transform)) : Gun(type, "_Bullet_Enemy", 0, 0.2f, 80, 2, Muzzle(b.transform));
			return b;
		}
		BarrageTurret[] Side(string name, Vector3 at, Vector3 along, float yaw)
		{
			// Two launchers sit 60 apart, centred on at: i 0 is 30 back along the axis and i 1 is
			// 30 forward. So TopMissiles0 sits at (-30, 0, 90).
			return Fill(2, i => Launcher(name + i, at + along * (i * 60 - 30), yaw, WeaponType.MISSILE));
		}
		bm.topMissileSpawns = Side("TopMissiles", new Vector3(0, 0, 90), Vector3.right, 180);
		bm.bottomMissileSpawns = Side("BottomMissiles", new Vector3(0, 0, -90), Vector3.right, 0);
		bm.leftMissileSpawns = Side("LeftMissiles", new Vector3(-90, 0, 0), Vector3.forward, 90);
		bm.rightMissileSpawns = Side("RightMissiles", new Vector3(90, 0, 0), Vector3.forward, -90);
		// Turret0 to Turret3 sit at x,z (-70,-70), (-70,70), (70,-70) and (70,70), all with yaw 0.
		bm.turretSpawns = Fill(4, i => Launcher("Turret" + i, new Vector3(i < 2 ? -70 : 70, 0, i % 2 == 0 ? -70 : 70), 0, WeaponType.BULLET));

		var lc = Add<LaserCrossManager>("LaserCross");
		lc.transform.position = new Vector3(0, GameController.yValue, 0);
		lc.speed = 4;
		// Each limit is 80 out from the centre along one axis.
		lc.leftLimit = new Vector3(-80, 0, 0); lc.rightLimit = new Vector3(80, 0, 0);
		lc.topLimit = new Vector3(0, 0, 80); lc.bottomLimit = new Vector3(0, 0, -80);
		for (int i = 0; i < 2; i++)
		{
			var l = Add<RotatingLaserType>(i == 0 ? "Horizontal" : "Vertical", lc.transform);
			l.transform.localRotation = Quaternion.Euler(0, i * 90, 0);
			// The muzzle sits 100 behind the laser's centre, and the length is 200, twice that.
			// The second laser is the first turned 90 degrees.
			l.weapon = Gun(WeaponType.ENERGY, "_LaserBeam_Enemy", 0, 1, 0, 0, Muzzle(l.transform, -100));
			l.weapon.Laserlength = 200;
			l.canFire = true;
			if (i == 0) lc.horizontalLaser = l.gameObject; else lc.verticalLaser = l.gameObject;
		}
	}

	/// <summary>An enemy projectile or hazard prefab (PAPER theme), registered under EnemyProjectiles/ when pooled there.</summary>
	static T EnemyShot<T>(string name, float radius, bool registered = true) where T : Projectile
	{
		var g = Prefab("PAPER_" + name, registered ? "EnemyProjectiles/PAPER/PAPER_" + name : null);
		Add<Rigidbody>(g);
		var c = Add<SphereCollider>(g);
		c.isTrigger = true;
		c.radius = radius;
		// The mesh child exists with its renderer turned off.
		Add<MeshRenderer>(Obj("Mesh", g.transform)).enabled = false;
		var p = Add<T>(g);
		// This explosion name is the suffix of the PAPER_Explosion_Enemy prefab.
		p.explosion = "_Explosion_Enemy";
		p.colliderComponent = c;
		p.particlesToDisable = new GameObject[0];
		p.meshComponent = new MeshRenderer[0];
		return p;
	}

	static Transform Muzzle(Transform at, float z = 3)
	{
		var m = Obj("Muzzle", at).transform;
		// By default the muzzle sits 3 units ahead of its parent. Screen lasers pass -100.
		m.localPosition = new Vector3(0, 0, z);
		return m;
	}

	/// <summary>An enemy weapon firing from muzzle, with its jamming particles there.</summary>
	static EnemyWeapon Gun(WeaponType type, string shot, int rank, float rof, float speed, float life, Transform m)
	{
		// The jamming particles start inactive under the muzzle.
		var v = Add<ParticleSystem>("VirusParticles", m).gameObject;
		v.SetActive(false);
		// Every enemy weapon gets damage 5, secondary damage 2 and area 3 for 0.5. Only type,
		// shot, rank, rate, speed and lifespan vary, and Laserlength starts at 60.
		return new EnemyWeapon
		{
			type = type, projectilePrefab = shot, weaponRank = rank, spawnPoint = m, virusParticles = v, Laserlength = 60,
			stats = new WeaponStats { baseNumProjectiles = 1, baseDamage = 5, baseRateOfFire = rof, bulletSpeed = speed, projectileLifespan = life, areaOfEffectRadius = 3, baseSecondaryDamage = 2, areaDuration = 0.5f }
		};
	}

	/// <summary>Shared parts of a wingman, ally or enemy: body, trigger, indicator and health bar, model, hit sparks.</summary>
	static void Body(BaseAI ai, string tag)
	{
		var g = ai.gameObject;
		g.tag = tag;
		// Only enemies move to the Enemy layer. Wingmen and allies keep theirs.
		if (tag == "Enemy") g.layer = LayerMask.NameToLayer("Enemy");
		// Only wingmen get a kinematic rigidbody.
		Add<Rigidbody>(g).isKinematic = tag == "Wingman";
		var col = Add<CapsuleCollider>(g);
		col.isTrigger = true;
		col.radius = 2;
		// Each body makes its own Marker prefab for the off-screen indicator.
		var mark = Prefab("Marker");
		Add<RectTransform>(mark);
		var ind = Add<Indicator>(g);
		// The indicator and the health bar are added disabled.
		ind.enabled = false;
		ind.OffScreenSprite = Add<Image>(mark);
		Add<EnemyHealthBar>(g).enabled = false;
		ai.model = Obj("Model", g.transform);
		// Three inactive hit objects, numbered 1 to 3.
		for (int i = 1; i <= 3; i++) Obj("PAPER_ExplosionHIT_" + i, g.transform, false);
		ai.sparkles = Obj("Sparkles", g.transform, false);
		ai.deathExplosion = Prefab("EnemyDeath");
		Add<SetLifeSpan>(ai.deathExplosion).timer = 2;
		// Bodies start with no turrets. Foe adds one to armed kinds.
		ai.theWeapon = new EnemyTurret[0];
		ai.Wing = 100; ai.Tech = 100; ai.minThrottle = 0.7f;
		ai.targetPlayerAngle = 45; ai.fireDistance = 60; ai.firingAngle = 20; ai.peelDistance = 8; ai.FleeTimer = 2; ai.healthFleePct = 20;
		// Wingmen also get an empty Weapon and no decal materials or renderers.
		if (ai is Wingman w) { w.weapon = new Weapon(); w.decalMats = new Material[0]; w.renders = new Renderer[0]; }
	}

	/// <summary>A pilot's plane, its model: the Plane child with the weapon slots.</summary>
	static GameObject PlaneSlots(Transform t)
	{
		var plane = Obj("Plane", t);
		var w = Obj("Weapon", plane.transform).transform;
		// All four slots share one local point, 3 units ahead of Weapon.
		foreach (var n in new[] { "Front_Slot", "Back_Slot", "Rear_Slot_L", "Rear_Slot_R" }) Obj(n, w).transform.localPosition = new Vector3(0, 0, 3);
		return plane;
	}

	/// <summary>The slots a pilot's wingmen (behind) and super clones (beside) keep to.</summary>
	static GameObject[] Slots(Transform t, string name, float x, float z)
	{
		return Fill(2, i =>
		{
			var g = Obj(name + i, t);
			// Index 0 sits at -x and index 1 at +x. Wingman spawns at (±6, 0, -5) fall behind, and
			// clone spawns at (±10, 0, 0) sit beside.
			g.transform.localPosition = new Vector3(i == 0 ? -x : x, 0, z);
			return g;
		});
	}

	/// <summary>An enemy kind: its AI, stats and (unless weapon is NONE) one turret with its weapon.</summary>
	static T Foe<T>(string name, float armor, int score, WeaponType type = WeaponType.NONE, string shot = null, int rank = 0, float rof = 0.5f) where T : BaseAI
	{
		var ai = Add<T>(Prefab(name));
		Body(ai, "Enemy");
		// expValue is score / 5 in integers, so a score of 150 gives 30.
		ai.Armor = armor; ai.Power = 5; ai.speed = 150; ai.scoreValue = score; ai.expValue = score / 5; ai.colDamage = 10; ai.selfColDamage = 100;
		ai.specialPoints = 50; ai.flameParticles = Burns(ai.transform);
		// An unarmed kind gets peel distance 0 and no turret.
		if (type == WeaponType.NONE) { ai.peelDistance = 0; return ai; }
		var t = Add<EnemyTurret>("Turret", ai.transform);
		t.controller = ai;
		// Bullets fly at 80 and everything else at 40. Mines last 8 and other shots 2.
		t.weapon = Gun(type, shot, rank, rof, type == WeaponType.BULLET ? 80 : 40, type == WeaponType.MINE ? 8 : 2, Muzzle(t.transform));
		t.timeBeforeCanShoot = 1; t.fireTime = 2; t.fireCooldown = 1;
		ai.theWeapon = new[] { t };
		return ai;
	}

	/// <summary>A pilot's clone: its plane with the pilot's weapon, wingman and clone slots, and its pilot.</summary>
	static EnemyPilotClone Clone(Characters pilot, PlaneType plane, int weapon)
	{
		// Clones use Foe's unarmed form. Their selfColDamage of 16 replaces Foe's 100 below.
		var c = Foe<EnemyPilotClone>("Clone" + pilot, 30, 500);
		c.type = plane;
		c.selectedWeapon = weapon;
		c.weapon = new Weapon();
		c.robsWeapons = Fill(3, _ => new Weapon());
		c.rangeModififer = 1;
		c.specialPercentage = 50;
		c.peelDistance = 0;
		c.selfColDamage = 16;
		c.shieldObject = Obj("Shield", c.transform, false);
		c.model = PlaneSlots(c.transform);
		c.wingmanSpawns = Slots(c.transform, "WingmanSpawn", 6, -5);
		c.cloneSpawns = Slots(c.transform, "CloneSpawn", 10, 0);
		var p = Add<ClonePilotComponent>(c.gameObject);
		p.pilot = pilot;
		p.skills = Fill(3, _ => new Skill());
		return c;
	}

	static EnemyPrefab Wave(GameObject g, int n, int max) { return new EnemyPrefab { prefab = g, numberToSpawn = n, maxAllowedAtATime = max }; }

	/// <summary>The objectives' part, after BootScene built them (levels below 10 keep the scene's plain hunters): from 11
	/// normal waves, endless ones at 15, 25, ..., a pilot's clone at 10, 20, ..., racers on race levels, the custom game's
	/// six kinds; starting wingmen at 11 (shield) and 18 (combat, with an ally), screen lasers at 13, only damage over
	/// time hurting enemies at 14 (its plane fires incendiary missiles, whose burn is such damage).</summary>
	public static void Foes(Transform objectives)
	{
		// Position matters, because the waves pick kinds by index: 0 Hunter, 1 Gunner, 2 Roamer, 3
		// Seeker, 4 Lancer, 5 MineLayer.
		var kinds = new GameObject[] {
			Foe<HunterType>("Hunter", 20, 100).gameObject,
			Foe<HunterType>("Gunner", 30, 150, WeaponType.BULLET, "_Bullet_Enemy").gameObject,
			Foe<RoamingType>("Roamer", 30, 150, WeaponType.MISSILE, "_MissilesDefault_Enemy", 0, 1).gameObject,
			Foe<RoamingType>("Seeker", 40, 200, WeaponType.MISSILE, "_MissilesGuided_Enemy", 1, 1.5f).gameObject,
			Foe<HunterType>("Lancer", 40, 200, WeaponType.ENERGY, "_LaserBeam_Enemy").gameObject,
			Foe<RoamingType>("MineLayer", 30, 150, WeaponType.MINE, "_Mine_Enemy", 0, 3).gameObject };
		var racer = Foe<RacingType>("Racer", 30, 150).gameObject;
		var clones = new[] { Characters.SIL, Characters.EVA, Characters.ANDREA, Characters.PROFESSOR, Characters.HAYDE, Characters.SEBASTIAN };
		// A single ally prefab, flown by HINA, used only by objective 18.
		var ally = Add<WingmanAlly>(Prefab("Ally"));
		Body(ally, "Ally");
		ally.model = PlaneSlots(ally.transform);
		ally.wingmanSpawns = Slots(ally.transform, "WingmanSpawn", 6, -5);
		ally.cloneSpawns = Slots(ally.transform, "CloneSpawn", 10, 0);
		ally.robsWeapons = Fill(3, _ => new Weapon());
		ally.Armor = 100; ally.Power = 10; ally.speed = 100;
		var ap = Add<ClonePilotComponent>(ally.gameObject);
		ap.pilot = Characters.HINA;
		ap.skills = Fill(3, _ => new Skill());

		for (int i = 0; i < objectives.childCount; i++)
		{
			var o = objectives.GetChild(i);
			var k = o.GetComponent<Conditions>();
			bool race = k.hasGameplayModifier(Conditions.GameplayModifiers.RACE);
			// Objectives below 10 get no EnemyComponent unless they race. Objective 63 is handled
			// after the loop.
			if (i < 10 && !race || i == 63) continue;
			var ec = o.gameObject.AddComponent<EnemyComponent>();
			ec.campaignWaves = new DifficultyWave[0];
			ec.probabilityWaves = new DifficultyWaveCampaign[0];
			// Branches are checked in this order. Racing comes first. Levels ending in 5 get
			// scouts (Hunter and Gunner at 50 each), then endless raiders (kinds 1 to 5 at 20
			// each). Levels ending in 0 get a clone. All others get two Hunters to clear, then
			// three rounds of three from Gunner, Roamer, Lancer and MineLayer; Seeker is not used
			// there.
			if (race)
				ec.campaignWaves = new[] { new DifficultyWave { numEnemies = 2, timesToExecute = 100, spawnDelay = 2, enemyPrefabs = new[] { Wave(racer, 100, 2) } } };
			else if (i % 10 == 5)
				ec.probabilityWaves = new[] {
					new DifficultyWaveCampaign { name = "Scouts", numTimesToRepeatWave = 1, keepFull = true, numEnemies = 2, killsToProgress = 2, spawnDelay = 1,
						prefabs = kinds.Take(2).ToArray(), probabilities = new float[] { 50, 50 }, maxAllowedAtATime = new[] { 2, 2 } },
					new DifficultyWaveCampaign { name = "Raiders", shouldLoopForever = true, keepFull = true, numEnemies = 4, spawnDelay = 1,
						prefabs = kinds.Skip(1).ToArray(), probabilities = new float[] { 20, 20, 20, 20, 20 }, maxAllowedAtATime = Fill(5, _ => 2) } };
			else if (i % 10 == 0)
			{
				// i / 10 - 1 picks the pilot: level 10 is SIL and level 60 is SEBASTIAN. The plane
				// is i / 10 * 3, so levels 10 and 60 fly types 3 and 18.
				var who = clones[i / 10 - 1];
				var c = Clone(who, (PlaneType)(i / 10 * 3), new[] { 0, 4, 1, 0, 2, 3 }[i / 10 - 1]);
				if (who == Characters.PROFESSOR) ec.professorClonePrefab = c.gameObject;
				if (who == Characters.SEBASTIAN)
				{
					c.useSebastianBarrage = true;
					c.sebastianBarrageTimer = 4; c.sebastianBarrageDamage = 10;
					c.sebastianStats = new WeaponStats { baseNumProjectiles = 6, bulletSpeed = 40, projectileLifespan = 6, areaOfEffectRadius = 3, baseSecondaryDamage = 2, areaDuration = 0.5f };
				}
				// Level 50, HAYDE's clone, adds enemy shields that stay on 2 and off 3.
				if (i == 50) { k.Modifiers.Add(Conditions.GameplayModifiers.ENEMY_SHIELDS); k.shieldOnTime = 2; k.shieldOffTime = 3; }
				// A single clone, spawned once.
				ec.campaignWaves = new[] { new DifficultyWave { numEnemies = 1, timesToExecute = 1, spawnDelay = 1, enemyPrefabs = new[] { Wave(c.gameObject, 1, 1) } } };
			}
			else
				ec.campaignWaves = new[] {
					new DifficultyWave { numEnemies = 2, timesToExecute = 1, waitUntilEmptyToProceed = true, spawnDelay = 1, enemyPrefabs = new[] { Wave(kinds[0], 2, 2) } },
					new DifficultyWave { numEnemies = 3, timesToExecute = 3, spawnDelay = 2,
						enemyPrefabs = new[] { Wave(kinds[1], 20, 2), Wave(kinds[2], 20, 1), Wave(kinds[4], 20, 1), Wave(kinds[5], 20, 1) } } };
			// Level 11 starts with one shield wingman, and level 18 with two combat wingmen.
			if (i == 18 || i == 11)
			{
				k.Modifiers.Add(Conditions.GameplayModifiers.STARTING_WINGMEN);
				k.startingWingman = i == 18 ? 2 : 1;
				k.wingmanType = i == 18 ? WingmanType.COMBAT : WingmanType.SHIELD;
			}
			if (i == 18)
			{
				var pc = o.GetComponent<PilotComponent>();
				pc.allySlot = new[] { ally.gameObject };
				pc.allyPilots = new[] { Characters.HINA };
			}
			if (i == 13) k.Modifiers.Add(Conditions.GameplayModifiers.SCREEN_LASERS);
			// Weapon 6 is the third missile row of BootScene's weapons table.
			if (i == 14) { k.Modifiers.Add(Conditions.GameplayModifiers.DOT_ONLY); o.GetComponent<LoadoutComponent>().objectiveLoadout.selectedWeapon = 6; }
		}
		// The custom game draws from all six kinds. Its probabilities sum to 100 (four at 17, two
		// at 16).
		var cg = objectives.GetChild(63).gameObject.AddComponent<EnemyComponent>();
		cg.campaignWaves = new DifficultyWave[0];
		cg.probabilityWaves = new[] { new DifficultyWaveCampaign { name = "Custom", shouldLoopForever = true, keepFull = true, numEnemies = 4, spawnDelay = 1,
			prefabs = kinds, probabilities = new float[] { 17, 17, 17, 17, 16, 16 }, maxAllowedAtATime = Fill(6, _ => 2) } };
	}
}
