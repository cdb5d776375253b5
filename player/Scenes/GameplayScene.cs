// The Gameplay Scene: the managers, PlayerManager with the player plane, the camera rig, weather and landscape, and the
// canvas with the briefing, pre-game, HUD, pause, sim completed/failed and game over menus.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class GameplayScene
{
	public static void Build()
	{
		// Events and the sprite manager come first. `GameOver` later reads skill and weapon icon
		// names from `sm`.
		Events();
		var sm = Sprites();
		// Each pilot expression, full-size and HUD, gets its own `Sprs<Characters>()` set.
		sm.pilotHappy2Full = Sprs<Characters>(); sm.pilotNeutralFull = Sprs<Characters>(); sm.pilotAngryFull = Sprs<Characters>();
		sm.pilotAngry2Full = Sprs<Characters>(); sm.pilotSadFull = Sprs<Characters>(); sm.pilotSurprisedFull = Sprs<Characters>();
		sm.pilotConfusedFull = Sprs<Characters>(); sm.pilotNeutral2Full = Sprs<Characters>(); sm.pilotConfused2Full = Sprs<Characters>();
		sm.pilotSad2Full = Sprs<Characters>(); sm.pilotSurprised2Full = Sprs<Characters>();
		sm.pilotHappyHud = Sprs<Characters>(); sm.pilotNeutralHud = Sprs<Characters>(); sm.pilotAngryHud = Sprs<Characters>();
		sm.heldItemsIcons = Sprs<DroppedType>();
		sm.backgrounds = Sprs("Background0");
		sm.wingmanType = Sprs("COMBAT", "SHIELD");
		// One Material per `DecalType` name, so `decalList` has as many entries as the enum.
		sm.decalList = Fill(Enum.GetNames(typeof(DecalType)).Length, _ => new Material());
		Add<AudioManager>("AudioManager");
		// `Global` gets its four world popups from `Popup`, each a prefab with a text child and a
		// lifespan timer of 1.
		Add<InGameStatTracker>("InGameStatTracker");
		var gl = Add<Global>("Global");
		gl.numberPrefab = Popup("DamagePopup"); gl.criticalPrefab = Popup("CritPopup");
		gl.messPrefab = Popup("MessagePopup"); gl.expPrefab = Popup("ExplosionPopup");
		var pool = Add<ObjectPool>("ObjectPool");
		// The pool starts with the weapon prefabs and no buffer counts. `Level` later appends the
		// cloud prefabs to this same array, so it must be set first.
		pool.objectPrefabs = WeaponPrefabs();
		pool.amountToBuffer = new int[0];
		var dm = Add<DropManager>("DropManager");
		// The blueprint pickup gets the same radius-5 trigger sphere as the drops in `Drops`, but
		// its own tag and its own pickup effect. It is built here because `Drops` needs it for
		// `dm.blueprints`.
		var bp = Prefab("Blueprint");
		bp.tag = "Blueprint";
		var bc = Add<SphereCollider>(bp);
		bc.isTrigger = true;
		bc.radius = 5;
		var db = Add<DroppedBlueprint>(bp);
		db.pickupPrefab = Prefab("BlueprintPickup");
		Add<SetLifeSpan>(db.pickupPrefab).timer = 1;
		Drops(dm, bp);
		// `Planes` builds one model per plane type and returns the player prefab, which
		// `PlayerManager` takes near the end of `Build`.
		var plane = Planes();

		var pm = Add<PlayerManager>("PlayerManager");
		// `ReticleFollow` sits on the `PlayerManager` object. Its canvas and on-screen sprite are
		// set further down, once the canvas exists.
		var rf = Add<ReticleFollow>(pm.gameObject);
		var em = Add<EnemyManager>("EnemyManager");
		// The main camera is a child of the rig. The rig follows through `PlayerManager`, and
		// `CameraZoom` reads the rig through `zoom.follow`.
		var rig = Add<CameraFollow>("CameraRig");
		rig.manager = pm;
		var cam = Obj("Main Camera", rig.transform);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		var camAnim = cam.AddComponent<Animator>();
		var zoom = cam.AddComponent<CameraZoom>();
		zoom.follow = rig;
		// Zoom positions: start at 80 up and 15 back, zoomed in at 100 up and 20 back, zoomed out
		// at 100 up and 40 back, with a zoom time of 1.
		zoom.startingZoomPos = new Vector3(0, 80, -15);
		zoom.zoomedInPos = new Vector3(0, 100, -20);
		zoom.zoomedOutPos = new Vector3(0, 100, -40);
		zoom.zoomTime = 1;
		// A 65-degree pitch on X tilts the camera down toward the rig.
		cam.transform.localRotation = Quaternion.Euler(65, 0, 0);
		// the floor the mouse aim's camera ray meets (Plane.floorMask), just under the planes so it crosses no flight path
		var ground = Add<BoxCollider>("Ground");
		ground.gameObject.layer = LayerMask.NameToLayer("Ground");
		// Zero height and 1000 by 1000 wide, placed 5 below `GameController.yValue`.
		ground.size = new Vector3(1000, 0, 1000);
		ground.transform.position = new Vector3(0, GameController.yValue - 5, 0);
		Add<gWeatherLightning>("_Lightning");
		Add<gWeatherThunder>("_Thunder");
		var wc = Add<WeatherController>("WeatherController");
		// The same `CameraZoom` is the weather controller's handler.
		wc.weatherHandler = zoom;
		wc.sun = Add<Light>("Sun");
		// Eight landscape prefabs, one for each `Environments` value 0 to 7, each named after its
		// enum member.
		Add<EnvironmentSpawner>("EnvironmentSpawner").landscapes = Fill(8, i => Prefab(((Environments)i).ToString()));

		var cv = Obj("Canvas");
		var canvas = cv.AddComponent<Canvas>();
		cv.AddComponent<GraphicRaycaster>();
		var c = cv.transform;
		// All menus are children of the canvas. They are created before the `MenuManager` and the
		// in-game settings menus so those can reference them.
		var dc = Menu<DialogueController>("Dialogue", c);
		var pre = Menu<ObjectivePreGame>("ObjectivePreGame", c);
		var started = Menu<StartedMenuy>("SimStarted", c);
		var hud = Menu<HeadsUpDisplayMenu>("HUD", c);
		var pause = Menu<PauseMenu>("PauseMenu", c);
		var done = Menu<SimCompleted>("SimCompleted", c);
		var fail = Menu<SimFailed>("SimFailed", c);
		var go = Menu<GameOverMenu>("GameOver", c);
		var igd = Menu<InGameDialogue>("InGameDialogue", c);
		var tut = Menu<TutorialManager>("Tutorial", c);
		var mgr = cv.AddComponent<MenuManager>();
		SettingsMenus.InGame(c, pause, mgr);
		// The briefing dialogue is the first current menu.
		mgr.CurrentMenu = dc;
		Txt("Text", done.transform, "Sim Completed");
		Txt("Text", fail.transform, "Sim Failed");
		started.countdownText = Txt("Countdown", started.transform);

		// briefing and end dialogue
		var d = dc.transform;
		// The dialogue controller holds the objective screen, the game over menu and the camera's
		// Animator. All three message lists start empty.
		dc.menuManager = mgr; dc.objectiveScreen = pre; dc.gameOverMenu = go; dc.camAnimator = camAnim;
		dc.messages = new List<DialogueMessage>();
		dc.sucessMessages = new List<DialogueMessage>();
		dc.failureMessages = new List<DialogueMessage>();
		// The typer sits on the dialogue's text object and fills the pilot and background images.
		// Only the Next button is kept on the controller; Previous and Skip are wired straight to
		// handlers.
		var typer = Add<TextTyper>(Txt("Text", d).gameObject);
		typer.parentMenu = dc; typer.pilot = Img("Pilot", d); typer.background = Img("Background", d);
		dc.nextButton = Btn("Next", d, dc.NextMessageButton).gameObject;
		Btn("Previous", d, dc.PrevMessageButton);
		Btn("Skip", d, dc.SkipMessages);

		var p = pre.transform;
		pre.pilotPlanes = Sprs<Characters>();
		pre.empty = Spr("Empty");
		pre.pilotName = Img("PilotName", p);
		pre.missionNumber = Txt("MissionNumber", p); pre.missionName = Txt("MissionName", p);
		pre.missionDesc = Txt("MissionDesc", p); pre.missionObjective = Txt("MissionObjective", p);
		pre.timeLimit = Txt("TimeLimit", p);
		pre.pilotPlane = Img("PilotPlane", p);
		pre.allyPlanes = Fill(2, i => Img("Ally" + i, p));
		// One button serves as both the pre-game Start button and the dialogue controller's
		// `startBtn`.
		dc.startBtn = pre.startButton = Btn("Start", p, pre.StartGame).gameObject;

		// Builds four medal prefabs for a pilot name, `"<name>Medal0"` to `"<name>Medal3"`. It is
		// used here for the HUD and passed to `GameOver` for that menu's six sets.
		Func<string, GameObject[]> medals = who => Fill(4, i => Prefab(who + "Medal" + i));
		var h = hud.transform;
		hud.pause = pause;
		// The timer text sits under the HUD but is assigned to `PlayerManager`.
		pm.timer = Txt("Timer", h);
		hud.scoreText = Txt("Score", h, "000000");
		hud.comboText = Txt("Combo", h);
		hud.enemiesLeft = Txt("EnemiesLeft", h);
		hud.enemiesLeft.gameObject.SetActive(false);
		hud.specialBar = Img("Special", h); hud.expBar = Img("Exp", h); hud.healthBar = Img("Health", h); hud.shieldBar = Img("Shield", h);
		hud.ammoCounterItem = Obj("Ammo", h);
		hud.ammoCounter = Txt("Count", hud.ammoCounterItem.transform);
		// Each of the two ally panels gets a face, a health and a special image, matched by index
		// across the four arrays.
		hud.alliesHud = Fill(2, i => Obj("Ally" + i, h, false));
		hud.allyFace = Fill(2, i => Img("Face", hud.alliesHud[i].transform));
		hud.allyHealth = Fill(2, i => Img("Health", hud.alliesHud[i].transform));
		hud.allySpecial = Fill(2, i => Img("Special", hud.alliesHud[i].transform));
		hud.enemyHud = Obj("Enemy", h, false);
		hud.enemyFace = Img("Face", hud.enemyHud.transform); hud.enemyHealth = Img("Health", hud.enemyHud.transform);
		hud.enemyPlane = Img("Plane", hud.enemyHud.transform);
		// Three wingman panels, each with an icon and a health image at the same index.
		hud.wingmanHud = Fill(3, i => Obj("Wingman" + i, h, false));
		hud.wingmanIcons = Fill(3, i => Img("Icon", hud.wingmanHud[i].transform));
		hud.wingmanHealth = Fill(3, i => Img("Health", hud.wingmanHud[i].transform));
		hud.heldItem = Img("HeldItem", h); hud.secondaryItem = Img("SecondaryItem", h);
		hud.slot1Upg = Img("Upgrade1", h); hud.slot2Upg = Img("Upgrade2", h); hud.slot3Upg = Img("Upgrade3", h);
		hud.specialPlane = Img("SpecialReady", h); hud.pilotFace = Img("PilotFace", h);
		hud.bronzeMedal = Img("Bronze", h); hud.silverMedal = Img("Silver", h); hud.goldMedal = Img("Gold", h);
		hud.dizzyImg = Img("Dizzy", h); hud.accelImg = Img("Throttle", h);
		// Six weapon gauges, each an `AmmoTypeUpdater` with an overheat dial and a cooldown dial
		// as children. The three arrays share index order.
		hud.weaponOverheatImgs = Fill(6, i => Add<AmmoTypeUpdater>("Weapon" + i, h).gameObject);
		hud.overheatDials = Fill(6, i => Img("Overheat", hud.weaponOverheatImgs[i].transform));
		hud.cooldownDials = Fill(6, i => Img("Cooldown", hud.weaponOverheatImgs[i].transform));
		hud.specialImages = Sprs<Characters>();
		hud.img1 = Img("SpecialImage1", h); hud.img2 = Img("SpecialImage2", h);
		hud.modelPos = Obj("MedalPos", h).transform;
		hud.andreaMedals = medals("Andrea"); hud.robMedals = medals("Rob"); hud.evaMedals = medals("Eva");
		hud.haydeMedals = medals("Hayde"); hud.hinaMedals = medals("Hina"); hud.silMedals = medals("Sil");
		hud.WaveCounter = Obj("Wave", h, false);
		hud.waveNum = Txt("Number", hud.WaveCounter.transform);
		// Ten popup slots. `Level` writes its ten texts into them by index, so this count must
		// stay in step with its popup list.
		hud.InGamePopups = Fill(10, i => Obj("Popup" + i, h, false));
		// Slot 7 holds "Low Health!" in `Level`'s list, and it is the one slot given an
		// `AudioSource`.
		hud.InGamePopups[7].AddComponent<AudioSource>();

		var pt = pause.transform;
		pause.expBar = Add<Slider>("Exp", pt);
		pause.levelText = Txt("Level", pt); pause.expText = Txt("ExpText", pt);
		pause.pilotName = Img("PilotName", pt); pause.objectiveText = Txt("Objective", pt);
		pause.resumeButton = Btn("Resume", pt, pause.Resume).gameObject;
		Btn("Restart", pt, pause.Restart);
		Btn("Quit", pt, pause.Quit);
		Btn("QuitToOS", pt, pause.QuitToOS);
		// Six stat sliders named from `statNames`, each with a Value text child at the same index
		// in `statNumber`.
		pause.stats = Fill(6, i => Add<Slider>(statNames[i], pt));
		pause.statNumber = Fill(6, i => Txt("Value", pause.stats[i].transform));
		pause.planeName = Img("PlaneName", pt);
		pause.upgrades = Fill(2, i => Img("Upgrade" + (i + 1), pt));
		pause.weaponUpgrades = Fill(2, i => Img("Weapon" + (i + 1), pt));
		pause.wingmanUpgrades = Fill(4, i => Img("Wingman" + (i + 1), pt));
		pause.pilotSkills = Fill(3, i => Img("Skill" + (i + 1), pt));
		pause.pilotSkillPoints = Fill(3, i => Txt("Points", pause.pilotSkills[i].transform));

		// `GameOver` reads icon names from the sprite manager and reuses the medal builder.
		GameOver(go, sm, medals);

		// The in-game dialogue gets its own typer and pilot image and three empty message lists.
		// It is linked to the menu manager and the HUD.
		var it = Txt("Text", igd.transform);
		igd.menuManager = mgr; igd.hud = hud;
		igd.startMessages = new List<IGDialogueMessage>();
		igd.playerHealthMessages = new List<IGDialogueMessage>();
		igd.enemyHealthMessages = new List<IGDialogueMessage>();
		var igt = Add<InGameTextTyper>(it.gameObject);
		igt.parentMenu = igd; igt.pilot = Img("Pilot", igd.transform);
		var tt = tut.transform;
		// The tutorial list starts empty. `LevelData` gives level 2 a `TutorialComponent` with its
		// own tips.
		tut.tutorial = new List<TutorialMessage>();
		tut.menuManager = mgr; tut.hud = hud;
		tut.emptySprite = Spr("Empty");
		// Top and bottom glyph rows each get a keyboard key text and a joystick glyph image; index
		// 0 is the top row and index 1 the bottom row in both arrays.
		tut.topGlyphObject = Obj("TopGlyph", tt, false); tut.bottomGlyphObject = Obj("BottomGlyph", tt, false);
		tut.keyboardDialoge = new[] { Txt("Key", tut.topGlyphObject.transform), Txt("Key", tut.bottomGlyphObject.transform) };
		tut.joystickGlyph = new[] { Img("Glyph", tut.topGlyphObject.transform), Img("Glyph", tut.bottomGlyphObject.transform) };
		var ttx = Add<TutorialTextTyper>(Txt("Text", tt).gameObject);
		ttx.parentMenu = tut; ttx.pilot = Img("Pilot", tt);

		pm.numPlayers = 1; pm.numLives = 3;
		pm.playerPrefab = plane;
		// `PlayerManager`'s `gameOver` field takes the dialogue controller, which holds the
		// `GameOverMenu` through `dc.gameOverMenu`.
		pm.canvas = canvas; pm.menuManager = mgr; pm.pauseScreen = pause; pm.hud = hud; pm.gameOver = dc;
		pm.simCompleted = done; pm.simFailed = fail; pm.simStarted = started;
		pm.special = SpecialVideo(c, cam);
		// Six special-video objects sit under the canvas, with `specialVideoTime` set to 3.
		pm.specialVideos = Fill(6, i => Obj("SpecialVideo" + i, c, false));
		pm.specialVideoTime = 3;
		pm.cam = cam;
		pm.numTargets = 10;
		pm.allyPrefab = new GameObject[0];
		pm.playerPoint = Prefab("PlayerPoint");
		rf.canvas = canvas;
		// The reticle is a UI Image that `ReticleFollow` gets as its on-screen sprite on the
		// canvas.
		var ret = Prefab("Reticle");
		Add<RectTransform>(ret);
		rf.OnScreenSprite = Add<Image>(ret);
		var sp = Obj("SpawnPoints");
		em.spawnPoints = Fill(4, i => Obj("SpawnPoint" + i, sp.transform).transform);
		// Worked corners: i 0 gives (-120, 0, -120), 1 gives (-120, 0, 120), 2 gives (120, 0,
		// -120), and 3 gives (120, 0, 120). Together they form a square 240 wide around the
		// SpawnPoints object.
		for (int i = 0; i < 4; i++) em.spawnPoints[i].localPosition = new Vector3(i < 2 ? -120 : 120, 0, i % 2 == 0 ? -120 : 120);
		em.debug = false;
		em.canvas = canvas;
		em.numTargets = 10;
		em.enemyPoint = Prefab("EnemyPoint");
		Add<EnemyMarker>(em.enemyPoint);
		// A single wave of three enemies, run once with a spawn delay of 2. It uses the hunter
		// from `Enemy()`, with `numberToSpawn` 100 and at most three alive at a time.
		em.campaignWaves = new[] { new DifficultyWave { numEnemies = 3, timesToExecute = 1, spawnDelay = 2,
			enemyPrefabs = new[] { new EnemyPrefab { prefab = Enemy(), numberToSpawn = 100, maxAllowedAtATime = 3 } } } };
		em.probabilityWaves = new DifficultyWaveCampaign[0];
		// `Level` must run after the HUD popups, the campaign waves and the pool's weapon prefabs
		// exist, because it writes to or reads each of them. `Foes` runs last.
		Level(pm, em, pool, hud, canvas);
		Foes(em, pm, pool, rig.transform);
	}

	/// <summary>A plain hunter: no weapon, dies in one collision with the player.</summary>
	static GameObject Enemy()
	{
		// The hunter sits on the Enemy layer with the Enemy tag, and has a Rigidbody and a
		// radius-2 trigger capsule.
		var e = Prefab("Hunter");
		e.tag = "Enemy";
		e.layer = LayerMask.NameToLayer("Enemy");
		Add<Rigidbody>(e);
		var col = Add<CapsuleCollider>(e);
		col.isTrigger = true;
		col.radius = 2;
		var ai = Add<HunterType>(e);
		// The `Indicator` is added disabled and without sprites. `Level` later gives it the arrow
		// and turns on off-screen display.
		Add<Indicator>(e).enabled = false;
		ai.model = Obj("Model", e.transform);
		// Three hit-explosion children, named like those on the plane models.
		for (int i = 1; i <= 3; i++) Obj("PAPER_ExplosionHIT_" + i, e.transform, false);
		ai.sparkles = Obj("Sparkles", e.transform, false);
		ai.deathExplosion = Prefab("EnemyExplosion");
		// The death explosion gets a lifespan timer of 2.
		Add<SetLifeSpan>(ai.deathExplosion).timer = 2;
		ai.theWeapon = new EnemyTurret[0];
		ai.Armor = 20; ai.Power = 10; ai.Wing = 100; ai.speed = 100; ai.scoreValue = 100; ai.expValue = 20; ai.minThrottle = 0.5f; ai.specialPoints = 50;
		ai.flameParticles = Burns(e.transform);
		return e;
	}

	/// <summary>
	/// Names and order for the pause menu's six stat sliders.
	/// </summary>
	static readonly string[] statNames = { "Armor", "Speed", "Damage", "Tech", "Special", "Wings" };

	static GameObject Popup(string name)
	{
		var g = Prefab(name);
		Txt("Text", g.transform);
		Add<SetLifeSpan>(g).timer = 1;
		return g;
	}

	/// <summary>The player plane prefab (PlayerManager spawns it) and the plane models PlaneSkins loads by type.</summary>
	static GameObject Planes()
	{
		// One model per `PlaneType` except NONE, loaded from `"PlayerPlanes/PAPER/<type>_Plane"`.
		foreach (PlaneType t in Enum.GetValues(typeof(PlaneType)))
		{
			if (t == PlaneType.NONE) continue;
			// The lowercase type name names the body and mesh children, and prefixes the Black and
			// `_EnginePaper` children.
			string l = t.ToString().ToLower();
			var m = Prefab(t + "_Plane", "PlayerPlanes/PAPER/" + t + "_Plane");
			Add<Rigidbody>(m).isKinematic = true;
			var body = Obj(l, m.transform);
			var mesh = Obj(l, body.transform);
			var st = Add<SkinTransparency>(mesh);
			st.isPlayer = true;
			// Each model gets five skin, five glass and five transparent materials, and one body
			// renderer.
			st.skinMaterials = Fill(5, _ => new Material()); st.glassMaterials = Fill(5, _ => new Material());
			st.transparentMaterials = Fill(5, _ => new Material());
			st.glassRender = Add<MeshRenderer>(mesh);
			st.renders = new[] { Add<MeshRenderer>(Obj("Body", mesh.transform)) };
			Obj(l + "Black", body.transform);
			var engine = Obj(l + "_EnginePaper", m.transform);
			Add<ParticleSystem>("Acceleration Blast", engine.transform);
			Add<ParticleSystem>("Afterburners", engine.transform);
			for (int i = 1; i <= 3; i++) Obj("PAPER_ExplosionHIT_" + i, m.transform, false);
			var w = Obj("Weapon", m.transform);
			foreach (var n in new[] { "Front_Slot", "Back_Slot", "Rear_Slot_L", "Rear_Slot_R" }) Obj(n, w.transform);
			// Only MAVERICK gets per-side wing children, each with its own rear slot and two trail
			// particle systems.
			if (t == PlaneType.MAVERICK)
				foreach (var s in new[] { "L", "R" })
				{
					var wing = Obj("Wing_" + s + "_", mesh.transform);
					Obj("Rear_Slot_" + s, wing.transform);
					Add<ParticleSystem>("Trail(" + s + ")Distance (AB)", wing.transform);
					Add<ParticleSystem>("Trail(" + s + ")Distance (AF)", wing.transform);
				}
			// Each model gets one flap per side plus a tail for `FlapControl`, and one wing per
			// side for `WingController`.
			var f = Add<FlapControl>(m);
			f.leftWingFlaps = new[] { Obj("FlapL", m.transform) };
			f.rightWingFlaps = new[] { Obj("FlapR", m.transform) };
			f.tailFlaps = new[] { Obj("Tail", m.transform) };
			var wgc = Add<WingController>(m);
			wgc.LeftWings = new[] { Obj("WingL", m.transform) };
			wgc.RightWings = new[] { Obj("WingR", m.transform) };
		}

		// `Pilot`, `PlaneSkins` and `Plane` all sit on this one prefab, with a radius-2 trigger
		// sphere on the Player layer.
		var g = Prefab("Player");
		g.tag = "Player";
		g.layer = LayerMask.NameToLayer("Player");
		Add<Rigidbody>(g);
		var col = Add<SphereCollider>(g);
		col.isTrigger = true;
		col.radius = 2;
		Add<AudioSource>(g);
		Add<Pilot>(g).skills = Fill(3, _ => new Skill());
		Add<PlaneSkins>(g);
		var pl = Add<Plane>(g);
		var gt = g.transform;
		// Three entries each in `myWeapons`, `robsWeapons` and `slottedUpgrades`, and six wingman
		// upgrades.
		pl.myWeapons = Fill(3, _ => new Weapon());
		pl.robsWeapons = Fill(3, _ => new Weapon());
		pl.slottedUpgrades = Fill(3, _ => new PermanentUpgrades());
		pl.wingmanUpgrades = Fill(6, _ => new PermanentUpgrades());
		pl.cameraTarget = Obj("Camera Target", gt);
		// The camera target sits 5 ahead along local z.
		pl.cameraTarget.transform.localPosition = new Vector3(0, 0, 5);
		var smoke = Add<ParticleSystem>("Smoke", gt);
		Add<Stabilizer>(smoke.gameObject);
		pl.smokeEffect = smoke.gameObject;
		pl.scanner = Obj("Scanner", gt, false);
		pl.lastStandEffect = Obj("LastStand", gt, false);
		pl.shield = Obj("Shield", gt, false);
		pl.flarePrefab = Obj("Flare", gt, false);
		pl.silParticles = Obj("SilParticles", gt, false);
		pl.evaParticles = Obj("EvaParticles", gt, false);
		pl.wingmanSpawns = Fill(3, i => Obj("WingmanSpawn" + i, gt));
		// Wingman spawns: i 0 at (-6, 0, -5), 1 at (6, 0, -5), 2 at (-6, 0, -10).
		for (int i = 0; i < 3; i++) pl.wingmanSpawns[i].transform.localPosition = new Vector3(i == 1 ? 6 : -6, 0, i == 2 ? -10 : -5);
		pl.cloneSpawns = Fill(2, i => Obj("CloneSpawn" + i, gt));
		// Clone spawns sit 10 to the left and 10 to the right.
		for (int i = 0; i < 2; i++) pl.cloneSpawns[i].transform.localPosition = new Vector3(i == 0 ? -10 : 10, 0, 0);
		pl.deathParticles = Prefab("PlayerDeath");
		Add<SetLifeSpan>(pl.deathParticles).timer = 2;
		pl.acelSoundPrefab = Prefab("AccelerationSound");
		Add<AudioSource>(pl.acelSoundPrefab);
		pl.entryTime = 1;
		// Throttle ranges from 0.2 to 1, with 0.5 as the basic setting.
		pl.maxThrottle = 1; pl.minThrottle = 0.2f; pl.basicThrottle = 0.5f;
		pl.accelerationSmooth = 2; pl.decelerationSmooth = 2;
		pl.bombDamage = 50; pl.afterburnerTime = 3; pl.maxHooks = 3;
		pl.flareCooldown = 10; pl.flareAOE = 20;
		return g;
	}

	static void GameOver(GameOverMenu go, SpriteManager sm, Func<string, GameObject[]> medals)
	{
		var t = go.transform;
		go.expBar = Add<Slider>("Exp", t);
		go.levelText = Txt("Level", t); go.expText = Txt("ExpText", t);
		go.button = Btn("Restart", t, go.Restart).gameObject;
		Btn("Quit", t, go.Quit);
		Btn("QuitToOS", t, go.QuitToOS);
		// Six pilots with three skills each read `sm.pilotSkillIcons` at `i * 3 + k`, so that
		// array needs 18 icons. For example, pilot 2's skill 1 reads index 7.
		go.pilotInfo = Fill(6, i => new PilotLevelInfo { skillNames = Fill(3, k => sm.pilotSkillIcons[i * 3 + k].name), skillDescriptions = Fill(3, _ => "") });
		go.andreaMedals = medals("Andrea"); go.robMedals = medals("Rob"); go.evaMedals = medals("Eva");
		go.haydeMedals = medals("Hayde"); go.hinaMedals = medals("Hina"); go.silMedals = medals("Sil");
		go.successPanel = Obj("Success", t, false);
		go.failPanel = Obj("Fail", t, false);
		go.finishedPanel = Obj("Finished", t, false);
		var s = go.successPanel.transform;
		go.successPilot = Img("Pilot", s);
		go.goldPanel = Obj("Gold", s, false); go.silverPanel = Obj("Silver", s, false); go.bronzePanel = Obj("Bronze", s, false);
		go.goldMedalSpawn = go.goldPanel.transform; go.silverMedalSpawn = go.silverPanel.transform; go.bronzeMedalSpawn = go.bronzePanel.transform;
		go.GoldRequirments = Fill(4, i => Txt("GoldTarget" + i, go.silverPanel.transform));
		go.SilverRequirements = Fill(4, i => Txt("SilverTarget" + i, go.bronzePanel.transform));
		var f = go.finishedPanel.transform;
		go.FinishedPilot = Img("Pilot", f);
		// Each stat gets two texts: index 0 in the success panel and index 1 in the finished
		// panel.
		Func<string, Text[]> stat = n => new[] { Txt(n, s), Txt(n, f) };
		go.DamageDone = stat("DamageDone"); go.DamageRecieved = stat("DamageReceived"); go.Points = stat("Points");
		go.EnemiesDestroyed = stat("EnemiesDestroyed"); go.TotalTime = stat("TotalTime");
		go.failedPilot = Img("Pilot", go.failPanel.transform);
		go.failedObjectiveText = Txt("Objective", go.failPanel.transform);

		go.levelPanel = Obj("LevelUp", t, false);
		var l = go.levelPanel.transform;
		go.skillPoints = new int[3];
		// Three skill rows, each with name, level, icon, level display and description, matched by
		// index to `skillPoints`.
		var rows = Fill(3, i => Obj("Skill" + i, l).transform);
		go.skillNameLvl = Fill(3, i => Txt("Name", rows[i]));
		go.skillLevelLvl = Fill(3, i => Txt("Level", rows[i]));
		go.skillIconLvl = Fill(3, i => Img("Icon", rows[i]));
		go.skillLevelDisplayLvl = Fill(3, i => Txt("Display", rows[i]));
		go.skillDescription = Fill(3, i => Txt("Description", rows[i]));
		for (int i = 0; i < 3; i++)
		{
			// `k` copies `i` because a for-loop variable is shared by every lambda made in the
			// loop. Without the copy, all six buttons would pass 3.
			int k = i;
			var up = Btn("Increase", rows[i], () => go.IncreaseStat(k)).gameObject;
			// `firstArrow` is row 0's Increase button.
			if (i == 0) go.firstArrow = up;
			Btn("Decrease", rows[i], () => go.DecreaseStat(k));
		}
		go.extraPtsText = Txt("Points", l);
		go.confirmButton = Btn("Confirm", l, go.ConfirmStats).gameObject;

		go.upgradeWindow = Obj("Upgrades", t, false);
		var u = go.upgradeWindow.transform;
		// Upgrade names come from `UpgradeType` 0 to 34. Weapon names come from the first 12
		// `sm.weaponIcons`. Wingman upgrade names come from `UpgradeType` 38 to 43.
		go.Upgrades = Fill(35, i => new WindowStat { Name = ((UpgradeType)i).ToString(), Description = "" });
		go.Weapons = Fill(12, i => new WindowStat { Name = sm.weaponIcons[i].name, Description = "" });
		go.WingmanUpgrades = Fill(6, i => new WindowStat { Name = ((UpgradeType)(38 + i)).ToString(), Description = "" });
		// The Continue button serves as both `upgradeConfirmWindow` and `upgradeConfirmbutton`.
		go.upgradeConfirmWindow = Btn("Continue", u, go.CloseUpgradeWindow);
		go.upgradeConfirmbutton = go.upgradeConfirmWindow;
		// Here `i` is the Fill lambda's own parameter, so no copy is needed. Picking an option
		// calls `SelectUpgrade` and makes Continue interactable.
		var opts = Fill(3, i => Btn("Option" + i, u, () => { go.SelectUpgrade(i); go.upgradeConfirmbutton.interactable = true; }));
		go.upgradebuttons = opts;
		go.button1 = opts[0].gameObject;
		go.Names = Fill(3, i => Txt("Name", opts[i].transform));
		go.Descriptions = Fill(3, i => Txt("Description", opts[i].transform));
		go.Sprites = Fill(3, i => Img("Icon", opts[i].transform));
		go.confirmationPopup = Obj("Unlocked", u, false);

		go.BlueprintPage = Obj("Blueprint", t, false);
		var b = go.BlueprintPage.transform;
		// The Print image's object is the blueprint spawn point. Collect and Close call the menu's
		// blueprint handlers.
		go.BlueprintSpawnPoint = Img("Print", b).gameObject;
		go.bpConfirmButton = Btn("Collect", b, go.CollectBlueprint).gameObject;
		Btn("Close", b, go.CloseBlueprintPage);
		go.blueprintConfirmWindow = Obj("Collected", b, false);
	}
}
