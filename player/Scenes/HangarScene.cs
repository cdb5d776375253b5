// The Hangar scene: HangarMainMenu with the pilots, planes (weapon, upgrade, wingman and blueprint pages), workshop and
// loadout menus, the wallet, the modal panel with its display, and the menu plane models.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds the hangar scene's objects and wires each button's listener straight to the menu
/// component methods, so no routing happens at run time beyond what these listeners call.
/// </summary>
public static class HangarScene
{
	/// <summary>
	/// Order of the six stat sliders that Bars creates, so index i names the same stat in every
	/// Bars result and in the arrays built per index from them.
	/// </summary>
	static readonly string[] statNames = { "Armor", "Speed", "Damage", "Tech", "Special", "Wings" };

	/// <summary>
	/// Sprites() comes first because its result supplies the pilot names, skill icons, weapon icons
	/// and upgrade icons used below. MenuManager is added to the canvas before any menu, and the
	/// hangar main menu is set as its current menu.
	/// </summary>
	public static void Build()
	{
		Events().gameObject.name = "RewiredEventSystem";
		var sm = Sprites();
		Planes();
		var cv = Obj("Canvas");
		cv.AddComponent<Canvas>();
		cv.AddComponent<GraphicRaycaster>();
		var c = cv.transform;
		var mgr = cv.AddComponent<MenuManager>();
		var hm = Menu<HangarMainMenu>("Hangar", c);
		mgr.CurrentMenu = hm;
		var pm = Menu<PilotsMenu>("Pilots", c);
		var pl = Menu<PlanesMenu>("Planes", c);
		var ws = Menu<WorkshopMenu>("Workshop", c);
		var lo = Menu<SinglePlayerLoadout>("Loadout", c);

		var h = hm.transform;
		hm.selectedPilot = Img("Pilot", h);
		hm.leftShadow = Img("LeftPilot", h);
		hm.rightShadow = Img("RightPilot", h);
		hm.modelPos = Obj("ModelPos", h).transform;
		// Each hangar button follows the same order: show the target menu, leave the hangar
		// screen, then call the target's own loader so it draws fresh data. Workshop also
		// refreshes its plane buttons after loading.
		hm.pilotButton = Btn("Pilots", h, () => { mgr.ShowMenu(pm); hm.ExitScreen(); }).gameObject;
		Btn("Planes", h, () => { mgr.ShowMenu(pl); hm.ExitScreen(); pl.LoadPlane(); });
		Btn("Workshop", h, () => { mgr.ShowMenu(ws); hm.ExitScreen(); ws.Load(); ws.RefreshPlanesButtons(); });
		Btn("Loadout", h, () => { mgr.ShowMenu(lo); hm.ExitScreen(); lo.Load(); });
		Btn("Back", h, hm.ReturnToMainMenu);

		// Pilots: the page, its skill blocks and the reset window that spends skill points.
		var pt = pm.transform;
		pm.gameObject.AddComponent<PilotsAnimation>();
		pm.menu = mgr;
		pm.mainMenu = hm;
		// Six pilots, three skills each, taken from one flat icon array at index i * 3 + k. For
		// example, pilot 2's skill 1 reads pilotSkillIcons[7]. Skill names are those sprites'
		// names, and descriptions and specials start empty.
		pm.pilots = Fill(6, i => new PilotMenuInfo
		{
			name = sm.pilotNames[i], pilotModel = sm.pilotHappyFull[i], skillImgs = Fill(3, k => sm.pilotSkillIcons[i * 3 + k]),
			skillNames = Fill(3, k => sm.pilotSkillIcons[i * 3 + k].name), skillDescriptions = Fill(3, _ => ""),
			SpecialName = new Sprite(), SpecialIcon = new Sprite(), specialDescription = "", skillPoints = new int[3]
		});
		pm.pilotImage = Img("Pilot", pt);
		pm.pilotName = Img("Name", pt);
		pm.level = Txt("Level", pt);
		pm.exp = Txt("Exp", pt);
		pm.expBar = Add<Slider>("ExpBar", pt);
		pm.extraPtsText = Txt("ExtraPoints", pt);
		pm.specialName = Img("Special", pt);
		pm.specialIcon = Img("Icon", pm.specialName.transform);
		pm.specialText = Txt("Description", pm.specialName.transform);
		// The reset window is a child of the pilots page, and its three skill rows are built in
		// the loop below. PilotsAnimation sets its active state every frame.
		var rw = (pm.resetWindow = Obj("ResetWindow", pt, false)).transform;
		pm.pilotSkillDisplay = new Image[3]; pm.skillIcon = new Image[3]; pm.skillIconLvl = new Image[3];
		pm.skillLevelDisplay = new Text[3]; pm.skillName = new Text[3]; pm.skillLevel = new Text[3]; pm.skillDescription = new Text[3];
		pm.skillNameLvl = new Text[3]; pm.skillLevelLvl = new Text[3]; pm.skillDescriptionLvl = new Text[3];
		for (int k = 0; k < 3; k++)
		{
			// Copy of k for the lambdas. The for variable is shared across iterations, so without
			// the copy every Up/Down button would see k == 3 after the loop and index past the
			// three skills.
			int n = k;
			var s = (pm.pilotSkillDisplay[k] = Img("Skill" + (k + 1), pt)).transform;
			pm.skillLevelDisplay[k] = Txt("Points", s);
			pm.skillName[k] = Txt("Name", s);
			pm.skillLevel[k] = Txt("Level", s);
			pm.skillDescription[k] = Txt("Description", s);
			pm.skillIcon[k] = Img("Icon", s);
			var r = Obj("Skill" + (k + 1), rw).transform;
			pm.skillNameLvl[k] = Txt("Name", r);
			pm.skillLevelLvl[k] = Txt("Level", r);
			pm.skillDescriptionLvl[k] = Txt("Description", r);
			pm.skillIconLvl[k] = Img("Icon", r);
			var up = Btn("Up", r, () => pm.IncreaseStat(n)).gameObject;
			Btn("Down", r, () => pm.DecreaseStat(n));
			// Only the first row's Up button is kept as the page's arrow.
			if (k == 0) pm.arrow = up;
		}
		pm.confirmButton = Btn("Confirm", rw, pm.ConfirmStats).gameObject;
		// Confirm starts hidden inside the reset window.
		pm.confirmButton.SetActive(false);
		pm.resetButton = Btn("Reset", pt, pm.OpenResetMenu).gameObject;
		Btn("Back", pt, pm.ExitWindow);

		// Planes: stats, loadout icons, plane toggles, blueprint titles and the buttons that open its pages.
		var lt = pl.transform;
		pl.manager = mgr;
		pl.mainMenu = hm;
		pl.selectedStats = Bars("Stats", lt);
		// Each Max slider sits under the stat slider at the same index, so maxStats[i] and
		// statNumber[i] pair with selectedStats[i].
		pl.maxStats = Fill(6, i => Add<Slider>("Max", pl.selectedStats[i].transform));
		pl.statNumber = Fill(6, i => Txt("Value", pl.selectedStats[i].transform));
		pl.modelPos = new[] { Obj("ModelPos", lt).transform };
		pl.planeName = Img("PlaneName", lt);
		Icons(lt, out pl.upgrades, out pl.weaponUpgrades, out pl.wingmanUpgrades);
		var tg = Add<ToggleGroup>("Planes", lt);
		// With switch-off allowed, every plane toggle can be off at once.
		tg.allowSwitchOff = true;
		// Twenty toggles, one per PlaneType value 0 to 19, named after the enum. Fill's lambda
		// parameter i is fresh on each call, so each listener keeps its own index. The listener
		// ignores the bool and calls SetPlane(i) on every change, whether the toggle turns on or
		// off.
		pl.planeToggles = Fill(20, i =>
		{
			var t = Add<Toggle>(((PlaneType)i).ToString(), tg.transform);
			t.group = tg;
			t.onValueChanged.AddListener(_ => pl.SetPlane(i));
			return t;
		});
		pl.prevButton = Arrow("Prev", lt, pl.PrevFavorite);
		pl.nextButton = Arrow("Next", lt, pl.NextFavorite);
		// Eight titles, "Blueprint level 0" to "Blueprint level 7", all hidden straight after
		// creation.
		pl.blueprintTitles = Fill(8, i => Txt("Title" + i, lt, "Blueprint level " + i).gameObject);
		foreach (var g in pl.blueprintTitles) g.SetActive(false);
		Btn("Skins", lt, pl.ToggleSkins);
		Btn("Equip", lt, pl.Equip);
		Btn("Save", lt, pl.SavePreset);
		pl.backButton = Btn("Back", lt, pl.ReturnToMainMenu).gameObject;

		// The four sub-pages are children of the planes menu, created inactive. Their buttons show
		// them through ToggleSubMenu.
		var wu = Obj("WeaponsPage", lt, false).AddComponent<WeaponUpgradeMenu>();
		var su = Obj("UpgradesPage", lt, false).AddComponent<SlottedUpgradesMenu>();
		var wm = Obj("WingmenPage", lt, false).AddComponent<WingmanUpgradesMenu>();
		var bs = Obj("BlueprintPage", lt, false).AddComponent<BlueprintScreen>();
		// Each page button runs ToggleSubMenu on its page, then OpenWeaponsPage, then the page's
		// loader. The weapons button is stored both as pl.button and as WeaponsButton. The
		// blueprint button is stored as a Button on the blueprint page, not as a GameObject.
		pl.button = pl.WeaponsButton = Btn("Weapons", lt, () => { pl.ToggleSubMenu(wu.gameObject); pl.OpenWeaponsPage(); wu.LoadWeapons(); }).gameObject;
		pl.UpgradesButton = Btn("Upgrades", lt, () => { pl.ToggleSubMenu(su.gameObject); pl.OpenWeaponsPage(); su.LoadUpgrades(); }).gameObject;
		pl.WingmenButton = Btn("Wingmen", lt, () => { pl.ToggleSubMenu(wm.gameObject); pl.OpenWeaponsPage(); wm.LoadUpgrades(); }).gameObject;
		bs.prevSelected = Btn("Blueprint", lt, () => { pl.ToggleSubMenu(bs.gameObject); pl.OpenWeaponsPage(); bs.Load(); });

		// Weapon page: a row a weapon (equips in slot one) with its slot-two button, shown with dual weaponry.
		var wt = wu.transform;
		wu.manager = mgr;
		wu.menu = pl;
		wu.weaponImgs = sm.weaponIcons;
		Icons(wt, out wu.upgrades, out wu.weaponUpgrades, out wu.wingmanUpgrades);
		// Slots are filled inside the Fill lambda below, so this length must match its count of
		// 12, and sm.weaponIcons needs at least 12 entries.
		wu.slots = new GameObject[12];
		wu.weaponButtons = Fill(12, i =>
		{
			// Select runs before the equip call on both buttons, so the equip acts on this row's
			// weapon.
			var b = Btn(sm.weaponIcons[i].name, wt, () => { wu.Select(i); wu.EquipInSlotOne(); });
			wu.slots[i] = Btn("SlotTwo", b.transform, () => { wu.Select(i); wu.EquipInSlotTwo(); }).gameObject;
			return b;
		});
		wu.backButton = Btn("Back", wt, pl.ExitSubMenu).gameObject;

		// Upgrade page: a row an upgrade type (1 to 34) with its slot buttons; the multidirectional gun takes both slots.
		var ut = su.transform;
		su.manager = mgr;
		su.menu = pl;
		// Indexed by UpgradeType value, 35 entries for values 0 to 34. Only the
		// MULTIDIRECTIONALGUN index holds 1; every other entry holds 0.
		su.upgradeSlotsNeeded = Fill(35, i => i == (int)UpgradeType.MULTIDIRECTIONALGUN ? 1 : 0);
		Icons(ut, out su.upgrades, out su.weaponUpgrades, out su.wingmanUpgrades);
		su.slots = new GameObject[34];
		su.upgradeButtons = Fill(34, i =>
		{
			// Buttons cover upgrade values 1 to 34, while slots stays zero-based. For example, i =
			// 0 stores slots[0] for UpgradeType 1.
			int u = i + 1;
			var b = Btn(((UpgradeType)u).ToString(), ut, () => su.Select(u));
			var s = (su.slots[i] = Obj("Slots", b.transform)).transform;
			// Each slot button selects its row's upgrade first, then equips it into slot 1 or 2.
			Btn("SlotOne", s, () => { su.Select(u); su.Equip(1); });
			Btn("SlotTwo", s, () => { su.Select(u); su.Equip(2); });
			return b;
		});
		su.mouseBlocker = Obj("MouseBlocker", ut, false);
		su.backButton = Btn("Back", ut, pl.ExitSubMenu).gameObject;

		// Wingman page: shield wingman upgrades (38 to 40) and hunter ones (41 to 43); slot two with next-gen wingmen.
		var gt = wm.transform;
		wm.manager = mgr;
		wm.menu = pl;
		Icons(gt, out wm.upgrades, out wm.weaponUpgrades, out wm.wingmanUpgrades);
		wm.slots = new GameObject[6];
		wm.upgradeButtons = Fill(6, i =>
		{
			// Upgrade values 38 to 43. i = 0 to 2 (38 to 40) get the shield handlers, and i = 3 to
			// 5 (41 to 43) get the hunter handlers.
			int u = 38 + i;
			// The cast gives the conditional a type, because two bare method groups have none. The
			// chosen action is captured once per row.
			UnityAction one = i < 3 ? (UnityAction)wm.ShieldEquipInSlotOne : wm.HunterEquipInSlotOne;
			UnityAction two = i < 3 ? (UnityAction)wm.ShieldEquipInSlotTwo : wm.HunterEquipInSlotTwo;
			var b = Btn(((UpgradeType)u).ToString(), gt, () => { wm.Select(u); one(); });
			wm.slots[i] = Btn("SlotTwo", b.transform, () => { wm.Select(u); two(); }).gameObject;
			return b;
		});
		wm.backButton = Btn("Back", gt, pl.ExitSubMenu).gameObject;

		// Blueprint page: the blueprint model and a label per quality.
		var bt = bs.transform;
		bs.menu = pl;
		bs.BlueprintSpawnPoint = Obj("Spawn", bt);
		bs.BlueprintSpawnPoint.AddComponent<MeshRenderer>();
		// Seven labels, one per BPQuality value 0 to 6, each named and captioned with that value.
		bs.qualityNames = Fill(7, i => Txt(((BPQuality)i).ToString(), bt, ((BPQuality)i).ToString()).gameObject);
		Btn("Prev", bt, bs.PrevBp);
		Btn("Next", bt, bs.NextBp);
		Btn("Back", bt, pl.ExitSubMenu);

		Workshop(ws, mgr, hm);

		// Loadout: five presets (the first five planes) and the pilots to pick, then back into the hangar.
		var ot = lo.transform;
		// Both sprite fields point to the same upgradeIcons array.
		lo.wingmanSprites = lo.upgradeSprites = sm.upgradeIcons;
		lo.presetNames = new Text[5]; lo.wingmanImgs1 = new Image[5]; lo.wingmanImgs5 = new Image[5];
		lo.upgradeImgs1 = new Image[5]; lo.upgradeImgs2 = new Image[5];
		for (int i = 0; i < 5; i++)
		{
			// Per-iteration copy, for the same reason as the pilot skills loop: without it every
			// preset button would pass 5.
			int n = i;
			var r = Btn("Preset" + i, ot, () => lo.SelectLoadout(n)).transform;
			lo.presetNames[i] = Txt("Name", r);
			lo.wingmanImgs1[i] = Img("Hunter", r);
			lo.wingmanImgs5[i] = Img("Shield", r);
			lo.upgradeImgs1[i] = Img("Upgrade1", r);
			lo.upgradeImgs2[i] = Img("Upgrade2", r);
		}
		for (int i = 0; i < 6; i++)
		{
			int n = i;
			// Six pilot buttons, one per Characters value 0 to 5.
			Btn(((Characters)i).ToString(), ot, () => lo.SelectPilot(n));
		}
		Btn("Go", ot, lo.LoadHangar);
		// Back shows the hangar menu again and refreshes it, unlike the hangar's buttons, which
		// call ExitScreen when leaving.
		Btn("Back", ot, () => { mgr.ShowMenu(hm); hm.Refresh(); });

		var wv = Add<WalletView>("Wallet", c);
		// The wallet's text is a component on the wallet object itself, not a child.
		wv.currencyText = Add<Text>(wv.gameObject);
		var mp = Add<ModalPanel>("ModalPanel", c);
		// The modal's visible panel starts inactive, and its question, icon and two buttons live
		// under it.
		var mt = (mp.modalPanelObject = Obj("Panel", mp.transform, false)).transform;
		mp.question = Txt("Question", mt);
		mp.iconImage = Img("Icon", mt);
		mp.button1 = Btn("Button1", mt);
		mp.button1Text = Txt("Text", mp.button1.transform);
		mp.button2 = Btn("Button2", mt);
		mp.button2Text = Txt("Text", mp.button2.transform);
		var dm = Add<DisplayManager>("Display", c);
		dm.displayText = Add<Text>(dm.gameObject);
		var mc = Add<HangarModalController>("ModalController", c);
		mc.icon = Spr("Icon");
		// The modal controller reaches the display through this reference.
		mc.displayManager = dm;
	}

	/// <summary>The workshop: blueprints view with its panels, planes view with the plane grid and its panels.</summary>
	static void Workshop(WorkshopMenu ws, MenuManager mgr, HangarMainMenu hm)
	{
		// Workshop content hangs off the workshop menu and is split into a blueprints view and a
		// planes view.
		var w = ws.transform;
		ws.manager = mgr;
		ws.mainMenu = hm;
		ws.universalPanel = Obj("Universal", w);
		var bv = (ws.blueprintsView = Obj("Blueprints", w)).transform;
		// Blueprints view is active and the planes view inactive, so the workshop starts on
		// blueprints.
		var pv = (ws.planesView = Obj("Planes", w, false)).transform;

		var bl = (ws.blueprintScrollList = Obj("List", bv)).transform;
		// Seven blueprint buttons, one per BPQuality, wrapped in a List. Each counter's count
		// starts at 4 for quality 0 and 0 for the rest.
		ws.blueprintButtons = new List<GameObject>(Fill(7, i =>
		{
			var b = Btn(((BPQuality)i).ToString(), bl, () => ws.SelectBlueprint(i)).gameObject;
			var k = b.AddComponent<BlueprintCounter>();
			k.counter = Txt("Count", b.transform);
			k.count = i == 0 ? 4 : 0;
			return b;
		}));
		Btn("Use", bv, ws.OpenUseMenu);
		Btn("Upgrade", bv, ws.OpenUPGView);
		Btn("View", bv, ws.OpenLargeView);
		var up = (ws.UpgradePanel = Obj("UpgradePanel", bv, false)).transform;
		Btn("Upgrade", up, ws.UpgradeBlueprint);
		ws.upgradeCancelButton = Btn("Cancel", up, ws.CloseUPGView).gameObject;
		ws.LargeBlueprintView = Obj("LargeView", bv, false);
		Btn("Close", ws.LargeBlueprintView.transform, ws.CloseLargeView);
		var um = (ws.useBlueprintMenu = Obj("UseMenu", bv, false)).transform;
		ws.cost = Txt("Cost", um);
		ws.usePlane = Obj("Plane", um);
		Btn("Build", um, ws.BuildPlane);
		Btn("Cancel", um, ws.CloseUseMenu);

		ws.planesScrollList = Obj("List", pv);
		ws.scrollContent = Obj("Content", ws.planesScrollList.transform).transform;
		ws.planeCol = new List<GameObject>();
		// The plane button prefab's PlaneIndexer gets its spawn point set to a "Spawn" child of
		// that same prefab.
		ws.planeButtonPrefab = Item("PlaneButton");
		ws.planeButtonPrefab.GetComponent<PlaneIndexer>().planeSpawn = Obj("Spawn", ws.planeButtonPrefab.transform);
		ws.hangarSelectedStats = Bars("Stats", pv);
		ws.hangarMaxSelectedStats = Fill(6, i => Add<Slider>("Max", ws.hangarSelectedStats[i].transform));
		ws.upgradeButton = Btn("Upgrade", pv, ws.OpenPlaneUPGView).gameObject;
		Btn("Dismantle", pv, ws.OpenDismantlePanel);
		Btn("Sell", pv, ws.OpenSellPanel);
		Btn("Decal", pv, ws.OpenDecalPanel);

		// Panel creates the inactive panel and passes out its name image and spawn object. The
		// returned transform is where the panel's own controls go.
		var pu = Panel("UpgradePanel", pv, out ws.planesUpgradePanel, out ws.planesUpgradePanelName, out ws.spawnPt);
		var ty = Obj("Types", pu).transform;
		// Seven type images: index 0 is "ALL", and index i ≥ 1 is named Parts(i - 1). For example,
		// i = 1 shows Parts value 0.
		ws.partTypes = Fill(7, i => Img(i == 0 ? "ALL" : ((Parts)(i - 1)).ToString(), ty).gameObject);
		ws.SelectedColor = Spr("Selected");
		ws.DeselectedColor = Spr("Deselected");
		ws.partSprites = Sprs<Parts>();
		Btn("PrevType", pu, ws.PrevType);
		Btn("NextType", pu, ws.NextType);
		ws.partsScrollList = Obj("Parts", pu).transform;
		ws.partsList = new List<GameObject>();
		// Part buttons are Item prefabs with an extra Part_IMG image child.
		ws.partsButton = Item("PartButton");
		Img("Part_IMG", ws.partsButton.transform);
		ws.currentStats = Bars("Current", pu);
		ws.adjustedStats = Bars("Adjusted", pu);
		Btn("Upgrade", pu, ws.UpgradePlane);
		ws.cancelButton = Btn("Cancel", pu, ws.ClosePlaneUPGView).gameObject;

		var dp = Panel("DismantlePanel", pv, out ws.dismantlePanel, out ws.dismantlePlaneName, out ws.dismantleSpawn);
		ws.dismantleStats = Bars("Stats", dp);
		// Six part toggles for Parts values 0 to 5. The toggle for value 0 also serves as
		// armorButton.
		ws.partToggles = Fill(6, i => Add<Toggle>(((Parts)i).ToString(), dp));
		ws.decalToggle = Add<Toggle>("Decals", dp);
		ws.skinsToggle = Add<Toggle>("Skins", dp);
		ws.armorButton = ws.partToggles[0].gameObject;
		Btn("Dismantle", dp, ws.DissaemblePlane);
		Btn("Cancel", dp, ws.CloseDismantlePanel);

		var sp = Panel("SellPanel", pv, out ws.sellPanel, out ws.sellPlaneName, out ws.sellSpawn);
		ws.sellStats = Bars("Stats", sp);
		Btn("Sell", sp, ws.SellPlane);
		ws.sellCancel = Btn("Cancel", sp, ws.CloseSellPanel).gameObject;

		var dc = Panel("DecalPanel", pv, out ws.decalPanel, out ws.decalPlaneName, out ws.decalSpawn);
		ws.decalScrollList = Obj("List", dc).transform;
		ws.decalList = new List<GameObject>();
		ws.decalButton = Item("DecalButton");
		Btn("Apply", dc, ws.ApplyDecal);
		ws.decalCancel = Btn("Cancel", dc, ws.CloseDecalPanel).gameObject;
	}

	/// <summary>The menu plane models, plain and masked: a mesh named after the plane, skinned by UISkinsLoader.</summary>
	static void Planes()
	{
		// Four materials named after Skin values 0 to 3. The same array is used for both skin and
		// glass materials.
		var skins = Fill(4, i => new Material { name = ((Skin)i).ToString() });
		// Two folders times 20 planes gives 40 prefabs, each at
		// "PlayerPlanes/<folder>/<PlaneType>_Menu" with one mesh child named after the plane.
		foreach (var dir in new[] { "_MainMenu", "_MainMenuMasked" })
			for (int t = 0; t < 20; t++)
			{
				var n = ((PlaneType)t).ToString();
				var s = Prefab(n + "_Menu", "PlayerPlanes/" + dir + "/" + n + "_Menu").AddComponent<UISkinsLoader>();
				s.skinMaterials = s.glassMaterials = skins;
				s.renders = new[] { Add<MeshRenderer>(n, s.transform) };
			}
	}

	/// <summary>
	/// A container with six sliders named and ordered by statNames.
	/// </summary>
	static Slider[] Bars(string name, Transform p)
	{
		var g = Obj(name, p).transform;
		return Fill(6, i => Add<Slider>(statNames[i], g));
	}

	/// <summary>
	/// Loadout icon images under a "Loadout" child. The wingman order is Hunter1, Shield1, Hunter2,
	/// Shield2, and the out arrays are filled in that order.
	/// </summary>
	static void Icons(Transform p, out Image[] upgrades, out Image[] weapons, out Image[] wingmen)
	{
		var l = Obj("Loadout", p).transform;
		upgrades = new[] { Img("Upgrade1", l), Img("Upgrade2", l) };
		weapons = new[] { Img("Weapon1", l), Img("Weapon2", l) };
		wingmen = new[] { Img("Hunter1", l), Img("Shield1", l), Img("Hunter2", l), Img("Shield2", l) };
	}

	/// <summary>
	/// Turns an image into a clickable button that starts hidden.
	/// </summary>
	static Image Arrow(string name, Transform p, UnityAction a)
	{
		var i = Img(name, p);
		Add<Button>(i.gameObject).onClick.AddListener(a);
		i.gameObject.SetActive(false);
		return i;
	}

	static Transform Panel(string name, Transform p, out GameObject panel, out Image planeName, out GameObject spawn)
	{
		panel = Obj(name, p, false);
		planeName = Img("Name", panel.transform);
		spawn = Obj("Spawn", panel.transform);
		return panel.transform;
	}

	/// <summary>A list button the workshop instantiates: indexed, navigating, with select events and a label.</summary>
	static GameObject Item(string name)
	{
		// Registers a prefab for the workshop to clone, with a RectTransform, the button and
		// indexing components, and a "Text" label child.
		var g = Prefab(name);
		g.AddComponent<RectTransform>();
		g.AddComponent<Button>();
		g.AddComponent<PlaneIndexer>();
		g.AddComponent<NavigationButton>();
		g.AddComponent<EventTrigger>();
		Txt("Text", g.transform);
		return g;
	}
}

/// <summary>Stands in for the pilots page's animations: the reset window shows in "UI_Pilots_Reset IN", and the change
/// animation's event draws the new pilot's page as "UI_Pilots_Change Pilot" starts.</summary>
public class PilotsAnimation : MonoBehaviour
{
	/// <summary>
	/// Whether the animator was in the change-pilot state on the previous frame.
	/// </summary>
	bool was;

	void Update()
	{
		// Reads PilotsMenu from the same object each frame, so the component must share the
		// GameObject. Build adds it to the pilots menu's object.
		var m = GetComponent<PilotsMenu>();
		var s = m._animator.GetCurrentAnimatorStateInfo(0);
		// Edge check: SetPilotInfo runs once, on the first frame the change state is current, and
		// not again until the state has been left.
		if (s.IsName("UI_Pilots_Change Pilot") && !was) m.SetPilotInfo();
		was = s.IsName("UI_Pilots_Change Pilot");
		// Overwritten every frame: the reset window is shown only while the animator is in the
		// reset-in state, whatever else sets it.
		m.resetWindow.SetActive(s.IsName("UI_Pilots_Reset IN"));
	}
}
