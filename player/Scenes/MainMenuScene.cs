// The MainMenu scene: MenuManager on the canvas with the main menu, level select, custom games, settings, leaderboard,
// credits and pilot story menus.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

public static class MainMenuScene
{
	/// <summary>
	/// Fifteen modifiers whose order fixes the index shared by cg.modifiers and the modifier
	/// toggles.
	/// </summary>
	static readonly Conditions.GameplayModifiers[] mods = {
		Conditions.GameplayModifiers.MISSILE_VOLLEY, Conditions.GameplayModifiers.BULLET_VOLLEY,
		Conditions.GameplayModifiers.DISABLE_HEALTHREGEN, Conditions.GameplayModifiers.AMMO_LIMIT,
		Conditions.GameplayModifiers.TAKE_DAMAGE_WHILE_SHOOTING, Conditions.GameplayModifiers.HEALTH_DRAIN,
		Conditions.GameplayModifiers.ENEMY_SHIELDS, Conditions.GameplayModifiers.DISABLE_WEAPON_OVERHEAT,
		Conditions.GameplayModifiers.DECREASING_STATS, Conditions.GameplayModifiers.SELF_DAMAGE_LOW_SPEED,
		Conditions.GameplayModifiers.MINES_BARRAGE, Conditions.GameplayModifiers.ION_CANNON,
		Conditions.GameplayModifiers.RANDOMIZE_AIM, Conditions.GameplayModifiers.INVERT_CONTROLS,
		Conditions.GameplayModifiers.LASER_BARRAGE };

	/// <summary>
	/// Slider names in the order the loadout stat sliders and their value texts are indexed.
	/// </summary>
	static readonly string[] statNames = { "Armor", "Speed", "Damage", "Tech", "Special", "Wings" };

	public static void Build()
	{
		Events();
		Sprites();
		MenuPlanes();
		Add<AudioManager>("AudioManager");
		var cv = Obj("Canvas");
		cv.AddComponent<Canvas>();
		cv.AddComponent<GraphicRaycaster>();
		var c = cv.transform;
		// Declared null here and assigned after every menu is built. The button lambdas capture
		// the variable and read it only when clicked.
		MenuManager mgr = null;
		var pp = Obj("PlanePilot", c);
		var cp = Obj("CustomPlane", c, false);
		var mm = Menu<MainMenu>("MainMenu", c);
		var ls = Menu<LevelSelectMenu>("LevelSelect", c);
		var cg = Menu<CustomGamesScreen>("CustomGames", c);
		var st = Menu<SettingsMenu>("Settings", c);
		var lb = Menu<LeaderboardMenu>("Leaderboard", c);
		lb.gameObject.SetActive(false); // woken by its button: its Update refreshes the Steam rows every frame
		var cr = Menu<CreditsMenu>("Credits", c);
		var ps = Menu<PilotStoryMenu>("PilotStory", c);

		var m = mm.transform;
		mm.planePilotObject = pp;
		mm.planeAnimator = pp.AddComponent<Animator>();
		mm.modelPos = Obj("ModelPos", pp.transform).transform;
		mm.playButton = Btn("Play", m, mm.PlaySubMenu).gameObject;
		mm.playButton.AddComponent<Animator>();
		Btn("QuickPlay", m, mm.PlayButton);
		Btn("Hardcore", m, mm.PlayHardcoreButton);
		// Campaign hides the quick prev/next arrows and the plane-pilot display before the level
		// list loads.
		mm.campaignButton = Btn("Campaign", m, () =>
		{
			mgr.ShowMenu(ls);
			mgr.quickNext.SetActive(false);
			mgr.quickPrev.SetActive(false);
			ls.Load();
			pp.SetActive(false);
		}).gameObject;
		Btn("CustomGames", m, () =>
		{
			mgr.ShowMenu(cg);
			cp.SetActive(true);
			cg.Refresh();
			pp.SetActive(false);
		});
		Btn("Hangar", m, mm.HangarButton);
		// Kept so the settings wiring at the end receives the main menu's settings button.
		var sb = Btn("Settings", m, () =>
		{
			mgr.ShowMenu(st);
			st.DisableQuickSelect();
			EventSystem.current.SetSelectedGameObject(st.startingButton);
		}).gameObject;
		Btn("Quit", m, mm.OpenQuitDialogue);
		mm.prevButton = Img("PrevPlane", m);
		// Each arrow image gets a Button and starts hidden. The same objects later serve as the
		// level select's prev/next targets and the manager's quick arrows.
		Add<Button>(mm.prevButton.gameObject).onClick.AddListener(mm.PrevPlane);
		mm.prevButton.gameObject.SetActive(false);
		mm.nextButton = Img("NextPlane", m);
		Add<Button>(mm.nextButton.gameObject).onClick.AddListener(mm.NextPlane);
		mm.nextButton.gameObject.SetActive(false);
		var lo = Obj("Loadout", m);
		var l = lo.transform;
		mm.loadoutAnimator = lo.AddComponent<Animator>();
		mm.selectedPilot = Img("Pilot", l);
		mm.pilotName = Img("PilotName", l);
		mm.level = Txt("Level", l);
		mm.xpBar = Add<Slider>("XP", l);
		mm.pilotSkills = Fill(3, i => Img("Skill" + (i + 1), l));
		mm.pilotSkillPoints = Fill(3, i => Txt("Points", mm.pilotSkills[i].transform));
		mm.planeName = Img("PlaneName", l);
		mm.stats = Fill(6, i => Add<Slider>(statNames[i], l));
		mm.statNumbers = Fill(6, i => Txt("Value", mm.stats[i].transform));
		mm.upgrades = new[] { Img("Upgrade1", l), Img("Upgrade2", l) };
		mm.weaponUpgrades = new[] { Img("Weapon1", l), Img("Weapon2", l) };
		var ex = Obj("WingmanExtra", l);
		ex.AddComponent<Animator>();
		// The second hunter/shield pair sits under WingmanExtra, which has its own Animator. The
		// first pair sits directly in the loadout.
		mm.wingmanUpgrades = new[] { Img("Hunter1", l), Img("Shield1", l), Img("Hunter2", ex.transform), Img("Shield2", ex.transform) };
		var q = Obj("QuitDialogue", m, false);
		mm.quitDialogue = q;
		Txt("Text", q.transform, "Quit the game?");
		Btn("Yes", q.transform, mm.ExitToOS);
		mm.quitNo = Btn("No", q.transform, mm.ExitQuitDialogue).gameObject;

		var lt = ls.transform;
		ls.mainMenu = mm;
		ls.pilot = Img("Pilot", lt);
		ls.pilotName = Img("PilotName", lt);
		ls.levelText = Txt("LevelText", lt);
		ls.scrollRect = Add<ScrollRect>("Scroll", lt);
		var content = Obj("Content", ls.scrollRect.transform);
		ls.contentPanel = content.AddComponent<RectTransform>();
		ls.scrollList = content.transform;
		// Sixty-two level buttons, "Level1" to "Level62", each with a title, rank and best text
		// and a medal object.
		ls.levelButtons = new System.Collections.Generic.List<GameObject>(Fill(62, i =>
		{
			var b = Btn("Level" + (i + 1), content.transform).gameObject;
			b.AddComponent<PlaneIndexer>();
			b.AddComponent<EventTrigger>();
			foreach (var n in new[] { "Level_Title", "Rank", "Best" }) Txt(n, b.transform);
			Obj("Medal", b.transform);
			return b;
		}));
		// Four medal prefabs per pilot prefix. For example, "Rob" gives RobMedal0 to RobMedal3.
		Func<string, GameObject[]> medals = who => Fill(4, i => Prefab(who + "Medal" + i));
		ls.robMedals = medals("Rob");
		ls.silMedals = medals("Sil");
		ls.evaMedals = medals("Eva");
		ls.andreaMedals = medals("Andrea");
		ls.hinaMedals = medals("Hina");
		ls.haydeMedals = medals("Hayde");
		ls.prevSelect = mm.prevButton.gameObject;
		ls.nextSelect = mm.nextButton.gameObject;
		ls.backButton = Btn("Back", lt, ls.ExitScreen).gameObject;

		var ct = cg.transform;
		cg.selectedPilot = Img("Pilot", ct);
		cg.modelPos = Obj("ModelPos", cp.transform).transform;
		cg.loadedData = BootScene.NewCustomData();
		// Each modifier gets a 10 percent value and a sprite named after its enum value.
		cg.modifiers = Fill(15, i => new Modifier { name = mods[i].ToString(), description = "", percent = 10, mod = mods[i], img = Spr(mods[i].ToString()) });
		cg.maxMaps = 8; // NextMap walks up to index maxMaps - 3: 8 reaches all six maps
		cg.mapNames = Fill(6, i => ((Environments)i).ToString());
		cg.mapImgs = Sprs(cg.mapNames);
		var mp = Obj("MapPanel", ct, false).transform;
		var op = Obj("ModifiersPanel", ct, false).transform;
		var ep = Obj("EnemiesPanel", ct, false).transform;
		cg.startingButton = cg.button = Btn("Map", ct, () => { cg.ToggleSubMenu(mp.gameObject); cg.RefreshMapData(); }).gameObject;
		Btn("Modifiers", ct, () => { cg.ToggleSubMenu(op.gameObject); cg.RefreshModifierToggles(); });
		Btn("Enemies", ct, () => { cg.ToggleSubMenu(ep.gameObject); cg.RefreshEnemyToggles(); });
		cg.mapImg = Img("MapImage", mp);
		cg.mapName = Txt("MapName", mp);
		Btn("NextMap", mp, cg.NextMap);
		Btn("PreviousMap", mp, cg.PreviousMap);
		// Each size toggle acts only when switched on: index 0 sets medium, index 1 sets large.
		cg.mapSize = Toggles("Size", mp, 2);
		cg.mapSize[0].onValueChanged.AddListener(v => { if (v) cg.SetMedMapSize(); });
		cg.mapSize[1].onValueChanged.AddListener(v => { if (v) cg.SetLargeMapSize(); });
		cg.timeToggles = Toggles("Time", mp, 5);
		cg.weatherToggles = Toggles("Weather", mp, 5);
		var themes = Toggles("Theme", mp, 4);
		// One ToggleGroup per set, four groups all added to the map panel object, so one choice
		// stays selected within each set.
		foreach (var g in new[] { cg.mapSize, cg.timeToggles, cg.weatherToggles, themes })
		{
			var tg = mp.gameObject.AddComponent<ToggleGroup>();
			foreach (var t in g) t.group = tg;
		}
		cg.modifierToggles = Toggles("Modifier", op, 15);
		cg.enemyGroup = Toggles("Enemy", ep, 6);
		// A single loop covers all sets, with each index guarded by its set's size (time 5,
		// weather 5, theme 4, enemy 6, modifier 15). Time and weather listeners fire on any
		// change, while theme fires only on true.
		for (int i = 0; i < 15; i++)
		{
			int k = i;
			if (k < 5) cg.timeToggles[k].onValueChanged.AddListener(v => cg.SelectTime(k));
			if (k < 5) cg.weatherToggles[k].onValueChanged.AddListener(v => cg.SelectWeather(k));
			if (k < 4) themes[k].onValueChanged.AddListener(v => { if (v) cg.SelectTheme(k); });
			// Selecting runs before toggling, so ToggleEnemy and ToggleModifier apply the new
			// value to the row just selected.
			if (k < 6) cg.enemyGroup[k].onValueChanged.AddListener(v => { cg.SelectEnemy(k); cg.ToggleEnemy(v); });
			cg.modifierToggles[k].onValueChanged.AddListener(v => { cg.SetSelectedModifier(k); cg.ToggleModifier(v); });
		}
		cg.modSprite = Img("ModifierImage", op);
		cg.name = Txt("ModifierName", op);
		cg.description = Txt("ModifierDescription", op);
		cg.percentageDisplay = Txt("Bonus", op);
		cg.mainMenu = mm;
		// The custom games screen shares the main menu's play button object.
		cg.playButton = mm.playButton;
		Btn("Play", ct, cg.SetUpCustomGame);
		Btn("Back", ct, cg.ExitButton);

		// Shows a menu, then sets the selected UI object, so keyboard or controller focus lands on
		// a known button.
		Action<Menu, GameObject> open = (menu, sel) => { mgr.ShowMenu(menu); EventSystem.current.SetSelectedGameObject(sel); };
		var bt = lb.transform;
		var rows = Fill(10, i => Obj("Row" + (i + 1), bt).transform);
		lb.names = Fill(10, i => Txt("Name", rows[i]));
		lb.scores = Fill(10, i => Txt("Score", rows[i]));
		var gb = Btn("Global", bt, lb.GetGlobalLeaderboard).gameObject;
		Btn("Friends", bt, lb.GetFriendsLeaderboard);
		Btn("Local", bt, lb.GetLocalLeaderboard);
		Btn("Back", bt, lb.ExitButton);
		lb.mainMenu = mm;
		lb.thingsToReEnable = new[] { pp };
		lb.LeaderboardButton = Btn("Leaderboard", m, () =>
		{
			// The leaderboard is inactive from creation, so it is activated before being shown. It
			// then loads the global rows.
			lb.gameObject.SetActive(true);
			open(lb, gb);
			pp.SetActive(false);
			lb.GetGlobalLeaderboard();
		}).gameObject;
		Txt("Title", cr.transform, "Credits");
		// Back is created without an action, because the listener needs the credits button, which
		// does not exist yet. It is added once crb is built, so returning focuses that button.
		var cb = Btn("Back", cr.transform).gameObject;
		var crb = Btn("Credits", m, () => open(cr, cb)).gameObject;
		cb.GetComponent<Button>().onClick.AddListener(() => open(mm, crb));
		// Six story buttons, one per Characters value. The first is focused when the page opens.
		var videos = Fill(6, i => Btn(((Characters)i).ToString(), ps.transform, () => ps.PlayVideo(i)).gameObject);
		var psb = Btn("PilotStory", m, () => open(ps, videos[0])).gameObject;
		Btn("Back", ps.transform, () => open(mm, psb));

		// The manager is created last, after every object it references exists. It also fills the
		// mgr variable the earlier lambdas read.
		mgr = cv.AddComponent<MenuManager>();
		mgr.CurrentMenu = mm;
		mgr.backup = st;
		mgr.levelMenu = ls;
		mgr.customMenu = cg;
		mgr.planeandpilot = pp;
		mgr.quickNext = mm.nextButton.gameObject;
		mgr.quickPrev = mm.prevButton.gameObject;
		mgr.customplane = cp;
		mgr.custombutton = cg.startingButton;
		ls.manager = cg.manager = st.manager = mgr;
		SettingsMenus.InMainMenu(st, mm, sb, mgr);
	}
}
