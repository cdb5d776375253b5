// The player's weapons in the Gameplay Scene: the bullets, missiles, lasers and hits ObjectPool loads by Resources
// path, and the pooled prefabs the code asks for by name (air mines, hook and its slow, bomb, charge-laser parts).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class GameplayScene
{
	const string Shots = "PlayerProjectiles/", Hits = "Explosion/PAPER/";
	static GameObject laserBox;

	/// <summary>Registers the weapon prefabs by path; gives the pool's inspector array: the 32 slots ObjectPool fills
	/// by path, then the prefabs it hands out by name only.</summary>
	static GameObject[] WeaponPrefabs()
	{
		laserBox = Prefab("LaserCollider");
		Add<BoxCollider>(laserBox);
		Add<LaserCollider>(laserBox);
		string[] b = { "Default", "Flack", "Hot", "High Impact" }, m = { "Default", "Cluster", "Incendiary", "Guided" },
			bh = { "BulletHit", "FlackExplosion", "HotShot_Burn", "BulletHit" },
			mh = { "MissileExplosion", "MissileClusterExplosion", "MissileIncendiaryExplosionV2", "MissileExplosion" };
		for (int i = 0; i < 4; i++)
		{
			Shot<PlayerBullet>("PAPER_Bullet" + b[i], "_" + bh[i], Shots + "Bullets/PAPER/");
			Shot<PlayerMissile>("PAPER_Missiles" + m[i], "_" + mh[i], Shots + "Missiles/PAPER/");
		}
		foreach (var n in bh.Concat(mh).Distinct().Append("LaserHitEffect")) Add<Explosion>(Prefab("PAPER_" + n, Hits + "PAPER_" + n));
		// the incendiary blast leaves a burn on each enemy it touches
		var fire = Resources.Load<Explosion>(Hits + "PAPER_" + mh[2]);
		Add<SphereCollider>(fire.gameObject).isTrigger = true;
		fire.addDOT = true;
		fire.prefab = Prefab("Burn");
		Add<Explosion>(fire.prefab);

		string l = Shots + "Lasers/PAPER/";
		Add<AudioSource>(Beam<LaserBeam>("PAPER_LaserBeam", l).gameObject);
		var prism = Shot<PrismProjectile>("PAPER_PrismBullet", "_PrismLaser", l);
		prism.centerEffect = Prefab("PrismCenter");
		Add<SetLifeSpan>(prism.centerEffect).timer = 1;
		var split = Beam<PrismLaser>("PAPER_PrismLaser", Hits);
		split.JoiningBeam = "_PrismLaser";
		split.life = 0.5f;
		Beam<ElectricalLaser>("PAPER_ElectricalLaser", l);
		var ball = Shot<EnergyBall>("PAPER_ChargeLaser", "_LaserHitEffect", l);
		ball.f_maxScale = 3; ball.f_maxChargeTime = 2; ball.stringDistance = 10;

		var bomb = Prefab("PAPER_BombExplosion");
		Add<SetLifeSpan>(bomb).timer = 1;
		return new GameObject[32].Concat(new[] {
			Beam<EnergyBallEletricalString>("PAPER_ElectricalLaser_EBall").gameObject, Beam<LaserBeam>("LaserTriangle").gameObject,
			Beam<LaserBeam>("LaserTriangleL").gameObject, Shot<Mine>("PAPER_PlayerMines", "_MissileExplosion").gameObject,
			Shot<Hook>("PAPER_PlayerHook", "PAPER_HookSlow").gameObject, Add<HookEffect>(Prefab("PAPER_HookSlow")).gameObject, bomb }).ToArray();
	}

	/// <summary>A flying projectile: Rigidbody, trigger sphere, a mesh child the code switches on, the hit it leaves.</summary>
	static T Shot<T>(string name, string hit, string dir = null) where T : Projectile
	{
		var g = Prefab(name, dir == null ? null : dir + name);
		Add<Rigidbody>(g);
		var c = Add<SphereCollider>(g);
		c.isTrigger = true;
		c.radius = 1;
		var p = Add<T>(g);
		p.meshComponent = new[] { Add<MeshRenderer>("Mesh", g.transform) };
		p.particlesToDisable = new GameObject[0];
		p.colliderComponent = c;
		p.explosion = hit;
		return p;
	}

	/// <summary>A beam, tagged Laser as the weapons look it up: LineRenderer, the trigger box it spawns, a ring effect.</summary>
	static T Beam<T>(string name, string dir = null) where T : LaserBeam
	{
		var g = Prefab(name, dir == null ? null : dir + name);
		g.tag = "Laser";
		Add<LineRenderer>(g);
		var b = Add<T>(g);
		b.colliderPrefab = laserBox;
		if (b is ElectricalLaser e) e.ringEffect = Add<ParticleSystem>("Ring", g.transform);
		return b;
	}

	/// <summary>The special's video (PlaySpecialVideosIG with its RawImage and sound), built active: its Start hides it.</summary>
	static GameObject SpecialVideo(Transform canvas, GameObject cam)
	{
		var g = Obj("Special", canvas);
		Add<RawImage>(g);
		Add<AudioSource>(g);
		var v = Add<PlaySpecialVideosIG>(g);
		v.cam = cam;
		v.movies = Fill(6, _ => new MovieTexture());
		return g;
	}

	/// <summary>An enemy's burn the hot bullet lights (BaseAI.flameParticles), named as the pool's burn it goes back to.</summary>
	static GameObject[] Burns(Transform enemy)
	{
		var b = Obj("PAPER_HotShot_Burn", enemy, false);
		Add<Explosion>(b);
		return new[] { b };
	}
}
