// The game's first scene: the splash, the persistent managers with their inspector data, the loading screen.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds the Boot scene's persistent managers with inspector-style values, plus the 64 objectives
/// that later scenes read.
/// </summary>
public static class BootScene
{
	// speed, armor, damage, tech, special, wings of each PlaneType
	static readonly int[] planes = {
		70, 110, 90, 60, 70, 60,  90, 70, 80, 80, 70, 80,  110, 60, 70, 70, 80, 100,  70, 120, 100, 50, 60, 60,
		90, 80, 110, 60, 60, 70,  100, 70, 70, 80, 70, 90,  90, 70, 70, 90, 100, 90,  80, 90, 100, 70, 80, 60,
		120, 50, 60, 80, 70, 110,  90, 80, 80, 100, 90, 70,  60, 130, 110, 50, 60, 50,  100, 80, 90, 70, 60, 80,
		90, 80, 80, 90, 100, 80,  80, 100, 120, 60, 60, 60,  110, 70, 90, 70, 70, 90,  80, 80, 70, 120, 110, 70,
		100, 70, 80, 100, 90, 80,  120, 60, 80, 70, 70, 110,  130, 50, 70, 70, 80, 100,  110, 60, 100, 60, 70, 100 };

	// projectiles, damage, secondary damage, seconds between shots, crit %, speed, area radius, area seconds,
	// lifespan (a beam's length), damage per level, secondary damage per level, fire interval per level, strings
	static readonly float[][] weapons = {
		new float[] { 1, 10, 0, 0.1f, 5, 200, 0, 0, 1, 2, 0, -0.005f, 0 },
		new float[] { 5, 4, 4, 0.4f, 5, 180, 10, 0.5f, 0.6f, 1, 0, -0.02f, 0 },
		new float[] { 1, 8, 2, 0.12f, 5, 200, 0, 2, 1, 1.5f, 0.5f, -0.005f, 0 },
		new float[] { 1, 25, 0, 0.3f, 10, 260, 0, 0, 1.2f, 4, 0, -0.01f, 0 },
		new float[] { 2, 30, 15, 0.8f, 5, 120, 8, 0.5f, 3, 0, 0, 0, 0 },
		new float[] { 2, 15, 10, 1, 5, 110, 12, 0.5f, 3, 0, 0, 0, 0 },
		new float[] { 2, 20, 5, 1, 5, 110, 8, 3, 3, 0, 0, 0, 0 },
		new float[] { 1, 40, 20, 1.2f, 5, 100, 8, 0.5f, 4, 0, 0, 0, 0 },
		new float[] { 1, 5, 0, 0.05f, 5, 0, 0, 0, 30, 1, 0, 0, 0 },
		new float[] { 1, 12, 6, 0.25f, 5, 150, 0, 0, 1.5f, 2, 1, 0, 0 },
		new float[] { 1, 6, 0, 0.1f, 5, 0, 0, 0, 15, 1, 0, 0, 2 },
		new float[] { 1, 40, 0, 1, 10, 250, 0, 0, 2, 6, 0, 0, 0 } };

	public static void Build()
	{
		Add<SplashScreen>("SplashScreen");
		// PlaneCollection's Start picks the starting plane before SaveDataManager's Start loads the save over it.
		var pc = Add<PlaneCollection>("PlaneCollection");
		// The chained assignment sets armor, tech, special and wings to 100 together. Speed alone
		// starts at 40.
		pc.defaultSpeed = 40; pc.defaultArmor = pc.defaultTech = pc.defaultSpecial = pc.defaultWings = 100;
		pc.enemyDefaultSpeed = 35; pc.enemyDefaultArmor = 50; pc.enemyDefaultWings = 100;
		pc.stats = new List<PlaneStats>(); pc.parts = new List<PlanePart>();
		pc.unusedSkins = new List<Skin>(); pc.unusedDecals = new List<DecalType>();
		// The save starts with an empty wallet, blueprints and stats, and custom-game choices from
		// NewCustomData.
		Add<SaveDataManager>("SaveDataManager").save = new SaveData
		{
			wallet = new Currency(), blueprints = new List<Blueprint>(), stats = new CustomGamesStats(), selectedEnemies = NewCustomData()
		};
		Add<SettingsManager>("SettingsManager").loadedData = new SettingsData
		{
			isFullscreen = true, isvSynch = true, musicVolume = 1, sfxVolume = 1, automaticZoom = true,
			shouldShowPlayerDamageNumbers = true, shouldShowEnemyDamageNumbers = true
		};
		Add<CurrencyManager>("CurrencyManager").wallet = new Currency();
		// Each of the twenty types reads planes[i*6] through planes[i*6+5]. Type 1, for example,
		// gets speed 90, armor 70, damage 80, tech 80, special 70 and wings 80, with only the
		// PAPER skin.
		Add<PlaneDefaults>("PlaneDefaults").defaultPlaneStats = Fill(20, i => new PlaneStats
		{
			type = (PlaneType)i, speed = planes[i * 6], armor = planes[i * 6 + 1], damage = planes[i * 6 + 2], tech = planes[i * 6 + 3],
			special = planes[i * 6 + 4], wings = planes[i * 6 + 5], skins = new List<Skin> { Skin.PAPER }, decals = new List<DecalType>()
		});
		var u = new UnlockContent();
		// The first two pilots start unlocked and the other four locked.
		u.isPilotUnlocked = Fill(6, i => new Content { name = ((Characters)i).ToString(), isUnlocked = i < 2 });
		u.isUpgradeUnlocked = Fill(35, i => new Content { name = ((UpgradeType)i).ToString(), isUnlocked = i == 0 });
		// Weapons 0, 4 and 8 start unlocked: the first of each group of four that
		// WeaponInitializer splits into bullets, missiles and energy.
		u.isWeaponUnlocked = Fill(12, i => new Content { isUnlocked = i % 4 == 0 });
		// Nine entries. The first six are named after UpgradeType 38 to 43, the last three keep
		// empty names, and none is unlocked.
		u.isWingmanUpgradeUnlocked = Fill(9, i => new Content { name = i < 6 ? ((UpgradeType)(38 + i)).ToString() : "" });
		u.isMapUnlocked[0] = true;
		u.hinaWingmenLifespanMod = 0.1f; // a super clone lives Special x 0.1 seconds
		Add<ContentManager>("ContentManager").loadedData = u;
		// Rows 0 to 3 of the weapons table become bullet weapons, 4 to 7 missiles and 8 to 11
		// energy weapons.
		Add<WeaponInitializer>("WeaponInitializer").loadedData = new WeaponLoader
		{
			bulletWeapons = Fill(4, Weapon), missileWeapons = Fill(4, i => Weapon(4 + i)), energyWeapons = Fill(4, i => Weapon(8 + i))
		};
		Add<StatManager>("StatManager").loadedStats = new CustomGamesStats
		{
			maxAmmo = 200, laserBeamsInVolley = 3, timeBetweenLaserVolleys = 8, enemyShieldOnTime = 5, enemyShieldOffTime = 5,
			bombsDisableEnemyShields = true, healthdrainDamagePerSecond = 1, healthShotDamagePerSecond = 2, minesInVolley = 5,
			timeBetweenMines = 6, missilesInVolley = 4, timeForMissileVolleyActive = 3, timeBetweenMissileVolleys = 10,
			timeBetweenAimRandomize = 5, timeBetweenControlInversion = 10, tagTeamPilots = 2
		};
		Add<MissionManager>("MissionManager").missions = new Mission[0];
		Objectives();
		Add<BlueprintCollection>("BlueprintCollection");
		var ls = Add<LoadingScreen>("LoadingScreen");
		ls.loadingScreenImage = Obj("LoadingScreenImage", ls.transform);
		ls.loadingScreenImage.AddComponent<Image>();
		Txt("Text", ls.loadingScreenImage.transform, "Loading...");
		ls.percentage = Img("Percentage", ls.loadingScreenImage.transform);
		Add<SteamTest>("SteamTest");
	}

	/// <summary>The custom game's choices as the inspector holds them: all six enemy kinds on, no modifier.</summary>
	public static CustomData NewCustomData()
	{
		// Fifteen modifier flags, all false.
		return new CustomData { toggledEnemies = Fill(6, _ => true), modifierOn = new bool[15] };
	}

	static WeaponStats Weapon(int i)
	{
		// Columns are read in the order the weapons table comment gives. Throttle while shooting
		// and handling are fixed at 1 for every weapon.
		var w = weapons[i];
		return new WeaponStats
		{
			baseNumProjectiles = w[0], baseDamage = w[1], baseSecondaryDamage = w[2], baseRateOfFire = w[3], critChance = w[4],
			bulletSpeed = w[5], areaOfEffectRadius = w[6], areaDuration = w[7], projectileLifespan = w[8], additionalDamage = w[9],
			additionalSecondaryDamage = w[10], additionalRateOfFire = w[11], numberOfStrings = w[12], maxThrottleWhileShooting = 1,
			handleModifier = 1
		};
	}

	/// <summary>A level flies an AKULA with its default stats; quick play and custom games (NONE, -1) the hangar's preset.</summary>
	static PlaneStats Loadout(bool lvl)
	{
		// In a level, every stat comes from the table's first row, the row Build gives PlaneType
		// 0. Elsewhere every stat is -1.
		float s(int k) { return lvl ? planes[k] : -1; }
		return new PlaneStats { type = lvl ? PlaneType.AKULA : PlaneType.NONE, speed = s(0), armor = s(1), damage = s(2), tech = s(3), special = s(4), wings = s(5) };
	}

	/// <summary>Objective 0 quick play, 1-62 the campaign (ten levels a pilot), 63 the custom game.</summary>
	static void Objectives()
	{
		var om = Add<ObjectiveManager>("ObjectiveManager");
		om.objectives = new List<ObjectiveComponent>();
		// The child index is the objective number. GameplayScene.Foes later finds objectives by
		// that index.
		for (int i = 0; i < 64; i++)
		{
			bool lvl = i > 0 && i < 63;
			// Integer division groups levels by ten. Levels 1 to 10 give c 0, 11 to 20 give 1, and
			// 61 and 62 give 6, which wraps to pilot and environment 0. Level 11 needs 10 kills,
			// so its bronze, silver and gold targets are 10, 15 and 20.
			int c = (i - 1) / 10, kills = 5 + i / 2, pts = lvl ? 0 : -1; // a level's pilot flies with no skill points, others with the save's
			var g = Obj(i == 0 ? "QuickPlay" : lvl ? "Level" + i : "CustomGame", om.transform);
			var o = g.AddComponent<ObjectiveComponent>();
			o.Name = g.name;
			o.medals = new Medals();
			o.tempMedals = new Medals();
			// Levels take their environment from their group of ten. Quick play is RANDOM and the
			// custom game is CANYON.
			o.environment = lvl ? (Environments)(c % 6) : i == 0 ? Environments.RANDOM : Environments.CANYON;
			o.size = 200;
			// Levels cycle through music values 0 to 6 by index.
			o.music = lvl ? (MusicTypes)(i % 7) : MusicTypes.RANDOM;
			o.Description = lvl ? "Shoot down " + kills + " enemies before time runs out." : "Score as much as you can.";
			o.BronzeTarget = lvl ? kills : 1000;
			o.SilverTarget = lvl ? kills + 5 : 5000;
			o.GoldTarget = lvl ? kills + 10 : 10000;
			var k = g.AddComponent<Conditions>();
			k.scoreType = lvl ? Conditions.ScoreType.KILLS : Conditions.ScoreType.SCORE;
			k.GameEndConditions = lvl ? new[] { Conditions.GameOverConditions.TIME_OUT, Conditions.GameOverConditions.DEATH }
				: new[] { Conditions.GameOverConditions.DEATH };
			k.ScoreConditions = new Conditions.ScoreRestrictions[0];
			k.levelTime = lvl ? 120 : 0;
			var p = g.AddComponent<PilotComponent>();
			p.pilot = lvl ? (Characters)(c % 6) : Characters.NONE;
			p.skill1Points = p.skill2Points = p.skill3Points = pts;
			p.playerLives = -1;
			p.allyPilots = new Characters[0];
			p.allySlot = new GameObject[0];
			// Only level 61 is a tag-team level: it pairs pilots 1 and 2 and gets the TAG_TEAM
			// modifier.
			bool tag = i == 61;
			p.tagTeamPilots = Fill(2, t => new TagTeamSetup
			{
				tagTeamPilot = tag ? (Characters)(t + 1) : Characters.NONE, skill1PointsTagTeam = pts, skill2PointsTagTeam = pts, skill3PointsTagTeam = pts
			});
			if (tag) k.Modifiers.Add(Conditions.GameplayModifiers.TAG_TEAM);
			if (lvl) g.AddComponent<PilotDialogueComponent>().path = "Level" + i;
			// Every objective gets day-night cycle 3, 4 or 5, by index modulo 3.
			g.AddComponent<WeatherComponent>().dayNight = (WeatherComponent.DayNightCycle)(3 + i % 3);
			var lo = g.AddComponent<LoadoutComponent>();
			lo.objectiveLoadout = Loadout(lvl);
			// Each tag-team loadout is its own PlaneStats, so the -1 loop below edits three
			// separate objects.
			lo.tagTeamObjectiveLoadout = Fill(2, t => Loadout(lvl));
			if (!lvl) // quick play and custom games fly the hangar's weapons and upgrades; a level's pause menu shows its own
				foreach (var s in lo.tagTeamObjectiveLoadout.Append(lo.objectiveLoadout))
					s.selectedWeapon = s.secondaryWeapon = s.upgradeSlot1 = s.upgradeSlot2 = s.hunterUpgrade1 = s.hunterUpgrade2 = s.shieldUpgrade1 = s.shieldUpgrade2 = -1;
			var r = g.AddComponent<RewardsComponent>();
			// Levels 20, 30, 40 and 50 unlock pilots 2 to 5.
			if (lvl && i % 10 == 0 && i >= 20 && i <= 50) r.pilotUnlocked = (Characters)(i / 10);
			// Every fourth level unlocks a modifier: level 4 unlocks 0, level 8 unlocks 1, up to
			// level 60 unlocking 14.
			if (lvl && i % 4 == 0) r.modifierUnlocked = i / 4 - 1;
			// Levels 5, 15, 25, 35 and 45 unlock maps 1 to 5.
			if (lvl && i % 10 == 5 && i < 50) r.mapUnlocked = (Environments)(i / 10 + 1);
		}
		// These run after the loop because they add to objectives that must all exist, and Foes
		// reaches them by child index.
		GameplayScene.LevelData(om.transform);
		GameplayScene.Foes(om.transform);
	}
}
