// The Gameplay Scene's level systems (issue 10): the drops DropManager picks, the race checkpoints, clouds and the
// weather holder, HUD popup labels, enemy markers; and the campaign's level data (objective kinds, race, tutorial).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class GameplayScene
{
	/// <summary>DropManager's items (blueprints, coins, skins, decals, powerups) and its chances, in DropTypes order.</summary>
	static void Drops(DropManager dm, GameObject blueprint)
	{
		// One pickup effect is shared by every coin, decal and powerup below, with a lifespan
		// timer of 1.
		var fx = Prefab("PickupEffect");
		Add<SetLifeSpan>(fx).timer = 1;
		// Builds one dropped pickup with the given tag and a trigger sphere of radius 5, the same
		// as the blueprint built in `Build`.
		Func<string, string, GameObject> drop = (name, tag) =>
		{
			var g = Prefab(name);
			g.tag = tag;
			var c = Add<SphereCollider>(g);
			c.isTrigger = true;
			c.radius = 5;
			return g;
		};
		// Index 0 is the silver coin and index 1 the gold coin. The loop below and the 90/10
		// minion split in `dm.currency` both rely on that order.
		var coins = Fill(2, i => drop(i == 0 ? "SilverCoin" : "GoldCoin", "Coin"));
		for (int i = 0; i < 2; i++)
		{
			var c = Add<DroppedCoin>(coins[i]);
			// Both coins are worth 1, and only `isSilver` tells them apart.
			c.value = 1; c.isSilver = i == 0; c.pickupPrefab = fx;
		}
		// One pickup per listed `DecalType`, with the prefab named after the enum value.
		var decals = new[] { DecalType.Decal_Circles, DecalType.Decal_Stripes }.Select(t =>
		{
			var g = drop(t.ToString(), "Decal");
			var d = Add<DroppedDecal>(g);
			d.decal = t; d.pickupPrefab = fx;
			return g;
		}).ToArray();
		var skin = drop("Skin", "Skin");
		Add<DroppedSkin>(skin);
		// Powerups for `DroppedType` values 0 to 3, each prefab named after its value and given
		// that type.
		var items = Fill(4, i =>
		{
			var g = drop(((DroppedType)i).ToString(), "Pickup");
			var p = Add<PowerupObject>(g);
			p.type = (DroppedType)i; p.pickupPrefab = fx;
			return g;
		});
		// Packs one `DropItem`: the prefabs plus a minion weight array and a boss weight array,
		// each with one entry per prefab.
		Func<GameObject[], float[], float[], DropItem> item = (p, m, b) => new DropItem { prefabs = p, minionProbabilities = m, bossProbabilities = b };
		dm.blueprints = item(new[] { blueprint }, new float[] { 100 }, new float[] { 100 });
		// Worked example: a minion's currency drop is silver with weight 90 and gold with 10,
		// while a boss's is an even 50/50.
		dm.currency = item(coins, new float[] { 90, 10 }, new float[] { 50, 50 });
		dm.skins = item(new[] { skin }, new float[] { 100 }, new float[] { 100 });
		dm.decals = item(decals, new float[] { 50, 50 }, new float[] { 50, 50 });
		// For minions, the powerup at index 0 weighs 40 against 20 for each other. Bosses give all
		// four 25.
		dm.useableItems = item(items, new float[] { 40, 20, 20, 20 }, new float[] { 25, 25, 25, 25 });
		// Both five-entry tables sum to 100. Bosses shift weight to the first entry (5 to 20) and
		// take it from the second (50 to 40).
		dm.dropPercentages = new float[] { 5, 50, 5, 10, 30 };
		dm.bossDropPercentages = new float[] { 20, 40, 10, 10, 20 };
		dm.minionDropChance = 20;
	}

	/// <summary>The race course, clouds, weather holder, HUD popup labels and enemy markers of the scene.</summary>
	static void Level(PlayerManager pm, EnemyManager em, ObjectPool pool, HeadsUpDisplayMenu hud, Canvas canvas)
	{
		// Laps on the player; the checkpoints: a loop the plane flies turning right from where it starts (radius about 26).
		Add<Laps>(pm.playerPrefab);
		// Builds a UI sprite prefab with a RectTransform and returns its Image, for use as an
		// indicator or health-bar sprite.
		Func<string, Image> sprite = n => { var g = Prefab(n); Add<RectTransform>(g); return Add<Image>(g); };
		Image marker = sprite("Marker"), arrow = sprite("Arrow"), bar = sprite("HealthBar");
		var cpa = Add<CheckpointArray>("Checkpoints");
		cpa.checkPointArray = Fill(4, i =>
		{
			var cp = Obj("Checkpoint" + i, cpa.transform).transform;
			// Worked positions at y 50: checkpoint 0 at (3, -60), 1 at (41, -54), 2 at (45, -92),
			// 3 at (7, -96).
			cp.position = new Vector3(new[] { 3, 41, 45, 7 }[i], 50, new[] { -60, -54, -92, -96 }[i]);
			var c = Add<SphereCollider>(cp.gameObject);
			c.isTrigger = true;
			c.radius = 8;
			// Only checkpoint 0 starts green with its indicator shown, on screen with the marker
			// and off screen with the arrow. The other three start red with both displays off.
			Add<MeshRenderer>(cp.gameObject).material = new Material { color = i == 0 ? Color.green : Color.red };
			var ind = Add<Indicator>(cp.gameObject);
			ind.canvas = canvas; ind.OnScreenSprite = marker; ind.OffScreenSprite = arrow;
			ind.displayOnScreen = ind.displayOffscreen = i == 0;
			Add<Checkpoint>(cp.gameObject);
			return cp;
		});
		pm.checkpoints = cpa;

		// Clouds from the pool, by the weather's kind.
		var clouds = new[] { "Cloud1", "Cloud2", "NightCloud", "RainCloud" }.Select(n =>
		{
			var g = Prefab(n);
			var m = Add<CloudMove>(g);
			m.driftSpeed = 0.05f; m.windspeed = 0.3f;
			return g;
		});
		// Appends the clouds to the weapon prefabs `Build` already put in the pool, so `Build`
		// must fill the pool first.
		pool.objectPrefabs = pool.objectPrefabs.Concat(clouds).ToArray();
		var cs = Add<CloudSpawner>("CloudSpawner");
		cs.cloudContainer = Obj("Clouds").transform;
		cs.numTargets = 8; cs.yMin = 70; cs.yMax = 110;
		// These names repeat the four cloud prefabs added to the pool above, so renaming a prefab
		// means renaming it here too.
		cs.cloudNames = new[] { "Cloud1", "Cloud2" }; cs.nightCloudNames = new[] { "NightCloud" }; cs.rainCloudNames = new[] { "RainCloud" };
		Add<gWeatherObject>("gWeather").oPlayer = pm.gameObject;

		// HUD popups by index: powerups (DroppedType), special ready, overheat (two), low health, blueprint, skin.
		string[] popups = { "Weapon Upgrade!", "Bomb", "Shield", "Wingman", "Special Ready!", "Overheated!", "Overheated!", "Low Health!", "Blueprint!", "New Skin!" };
		// The count of 10 must match both this array and the ten `hud.InGamePopups` made in
		// `Build` before `Level` is called.
		for (int i = 0; i < 10; i++) Txt("Text", hud.InGamePopups[i].transform, popups[i]);

		// Enemy markers (radar upgrade) and health bars (scanner upgrade).
		foreach (var e in em.campaignWaves.SelectMany(w => w.enemyPrefabs).Select(p => p.prefab).Distinct())
		{
			// Hunters from `Enemy()` carry an `Indicator` with no off-screen sprite, so they get
			// the arrow here. An indicator that already has one is left unchanged.
			var ind = e.GetComponent<Indicator>();
			if (ind && !ind.OffScreenSprite) { ind.OffScreenSprite = arrow; ind.displayOffscreen = true; }
			// Prefabs that already have an `EnemyHealthBar` are skipped, so a repeat run adds no
			// second bar.
			if (e.GetComponent<EnemyHealthBar>()) continue;
			var hb = Add<EnemyHealthBar>(e);
			hb.OnScreenSprite = bar; hb.displayOnScreen = true; hb.enabled = false;
		}
	}

	/// <summary>The campaign beyond plain kill levels: 2 the tutorial, 3 health, 4 the race, 5 coins, 6 score,
	/// 7 survival, 9 in-level dialogue that holds the spawner (its messages in Resources/Levels/Level9.xml), 10, 20, ..., 60
	/// a pilot's clone, the level's one enemy.</summary>
	public static void LevelData(Transform om)
	{
		// Finds each level by its child name `"Level" + number` under `om`. A missing child makes
		// the `.gameObject` access throw.
		Func<int, GameObject> lvl = i => om.Find("Level" + i).gameObject;
		var t = lvl(2);
		t.GetComponent<ObjectiveComponent>().hasTutorial = true;
		// The first tip disables all five elements. The second skips WEAPONS, so firing works
		// while the rest stay off. The third disables nothing.
		DisabledElements[] all = { DisabledElements.WEAPONS, DisabledElements.SPECIAL, DisabledElements.BARRELROLL, DisabledElements.SHARPTURNS,
			DisabledElements.ENEMYSPAWNER };
		t.AddComponent<TutorialComponent>().tutorial = new[] {
			Tip(TutorialStartTriggers.GAMESTART, "Welcome to flight school! Steer left and right to turn.", all, null, 0),
			Tip(TutorialStartTriggers.BUTTONHELD, "Nice turning! Now hold Fire to shoot.", all.Skip(1).ToArray(), "MoveHorizontal", 2),
			Tip(TutorialStartTriggers.BUTTONHELD, "Good shooting! Here they come: shoot them down!", new DisabledElements[0], "Fire", 1) };
		// No time limit (0). The level ends on 8 kills or on death, with medals at 25, 50 and 75
		// health remaining.
		Kind(lvl(3), Conditions.ScoreType.HEALTH_REMAINING, "Shoot down 8 enemies with as much health left as you can.", 25, 50, 75, 0,
			Conditions.GameOverConditions.KILLS, Conditions.GameOverConditions.DEATH).numKillsNeeded = 8;
		// Progress starts at 100, above the gold target of 75.
		lvl(3).GetComponent<ObjectiveComponent>().startingProgress = 100;
		// Level time and starting progress are both 60. Death is the only end condition, and
		// medals are awarded at 10, 25 and 40 time remaining.
		var race = Kind(lvl(4), Conditions.ScoreType.TIME_REMAINING, "Fly a lap through the checkpoints: the more time left, the better.",
			10, 25, 40, 60, Conditions.GameOverConditions.DEATH);
		race.laps = 1;
		race.Modifiers.Add(Conditions.GameplayModifiers.RACE);
		lvl(4).GetComponent<ObjectiveComponent>().startingProgress = 60;
		Kind(lvl(5), Conditions.ScoreType.COLLECTABLES, "Collect the coins the enemies drop.", 3, 6, 10, 120,
			Conditions.GameOverConditions.TIME_OUT, Conditions.GameOverConditions.DEATH);
		Loot(lvl(5), DropTypes.CURRENCY);
		Kind(lvl(6), Conditions.ScoreType.SCORE, "Score as much as you can before time runs out.", 1000, 3000, 6000, 120,
			Conditions.GameOverConditions.TIME_OUT, Conditions.GameOverConditions.DEATH);
		// The gold target of 120 equals the level time.
		var stay = Kind(lvl(7), Conditions.ScoreType.TOTAL_TIME, "Stay in the air as long as you can: you start with a shield, and every enemy drops a powerup.",
			30, 60, 120, 120, Conditions.GameOverConditions.TIME_OUT, Conditions.GameOverConditions.DEATH);
		stay.Modifiers.Add(Conditions.GameplayModifiers.STARTING_ITEM);
		stay.itemType = DroppedType.SHIELD_EXTRA;
		Loot(lvl(7), DropTypes.USEABLEITEM);
		lvl(9).GetComponent<PilotDialogueComponent>().shouldStopSpawner = true;
		// Six levels (10, 20, 30, 40, 50 and 60), each with all three medals at one kill.
		for (int i = 10; i <= 60; i += 10)
			Kind(lvl(i), Conditions.ScoreType.KILLS, "Shoot down the pilot's clone before time runs out.", 1, 1, 1, 120,
				Conditions.GameOverConditions.TIME_OUT, Conditions.GameOverConditions.DEATH);
	}

	/// <summary>
	/// Writes the description and medal targets to `ObjectiveComponent`, and the score type, time
	/// and end conditions to `Conditions`. Both components must already be on `g`. It returns the
	/// `Conditions` so callers can set laps, modifiers or kill counts.
	/// </summary>
	static Conditions Kind(GameObject g, Conditions.ScoreType type, string text, float bronze, float silver, float gold, int time,
		params Conditions.GameOverConditions[] end)
	{
		var o = g.GetComponent<ObjectiveComponent>();
		o.Description = text; o.BronzeTarget = bronze; o.SilverTarget = silver; o.GoldTarget = gold;
		var k = g.GetComponent<Conditions>();
		k.scoreType = type; k.levelTime = time; k.GameEndConditions = end;
		return k;
	}

	/// <summary>Every enemy of the level carries a drop of this kind.</summary>
	static void Loot(GameObject g, DropTypes kind)
	{
		// `AddComponent` adds a new `DropComponent` on each call, so each level should get a
		// single call.
		var d = g.AddComponent<DropComponent>();
		d.MinionGeneralDropPct = 100;
		// Zeroing every kind and then setting one to 100 leaves a single drop kind: CURRENCY gives
		// coins, and any other kind gives useable items.
		d.blueprintPct = d.currencyPct = d.skinsPct = d.decalsPct = d.useableItemsPct = 0;
		if (kind == DropTypes.CURRENCY) d.currencyPct = 100;
		else d.useableItemsPct = 100;
	}

	static TutorialMessage Tip(TutorialStartTriggers on, string text, DisabledElements[] off, string action, float held)
	{
		// Every tip uses ROB looking happy with a timeout of 3. A null action gives an empty list
		// of actions to complete.
		return new TutorialMessage { startingTrigger = on, pilot = Characters.ROB, emotion = Emotion.HAPPY, message = text, elementsToDisable = off,
			actionsToBeCompleted = action == null ? new string[0] : new[] { action }, timeforActionCompleted = held, timeforTimeout = 3 };
	}
}
