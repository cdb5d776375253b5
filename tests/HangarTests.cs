/*
 * Drives the hangar menus through scripted runs and checks three things: the text dumps a run
 * prints, the live save object, and the save file read back from disk. Each test builds a fresh
 * data directory with Play.NewSave, often editing the save first. InHangar puts the boot and
 * hangar-entry steps in front of the test's commands. Outputs with several "screen" dumps are
 * split on "scene: ", so piece 1 holds the first dump plus whatever the next commands print before
 * the following dump. Tests that run twice on one directory rely on the first run having written
 * the save file.
 */
using System;
using System.IO;
using Xunit;

public class HangarTests
{
	/// <summary>
	/// The save file sits beside the data directory, not inside it: for a directory "X/run" this
	/// gives "X/run/../SaveData.kgs".
	/// </summary>
	static string SavePath(string data) { return Path.Combine(data, "..", "SaveData.kgs"); }
	/// <summary>
	/// Reads the file afresh on each call, so assertions see only what the game wrote to disk, not
	/// its in-memory state.
	/// </summary>
	static SaveData Saved(string data) { return SaveLoad.Load(SavePath(data)); }

	/// <summary>Boots to the main menu, enters the hangar, then runs the commands (separated by ';').</summary>
	static string InHangar(string data, string commands)
	{
		// The prefix and the commands are joined and then split again on "; " exactly, so callers
		// must separate commands with a semicolon and one space; "screen;frames 2" would stay a
		// single command.
		return Play.Run(data, ("seconds 3; click Canvas/MainMenu/Hangar; seconds 2; " + commands).Split("; "));
	}

	/// <summary>
	/// The NewSave edit for the tests that slot upgrades and wingmen. The indices are positions in
	/// the save's unlock arrays. The values 3 and 7 that the upgrades test expects for AFTERBURNERS
	/// and DUALWEAPONRY are among them.
	/// </summary>
	static void Unlocks(SaveData s)
	{
		foreach (int u in new[] { 3, 7, 23, 24 }) s.unlocks.isUpgradeUnlocked[u].isUnlocked = true;
		s.unlocks.isWingmanUpgradeUnlocked[0].isUnlocked = s.unlocks.isWingmanUpgradeUnlocked[4].isUnlocked = true;
	}

	[Fact]
	public void HangarShowsPilotAndPlaneLoadoutPicksPilotModalAnswersAndCancelGoesBack()
	{
		// 42 marks preset 1's hunter. It is also the value the wingmen test saves for KNIGHT,
		// which matches the Hunter sprite expected on Preset1.
		string data = Play.NewSave(s => s.planeStats[1].hunterUpgrade1 = 42);
		// Pieces after the split: 1 is the hangar with the ModelPos tree, 2 the loadout, 3 after
		// Go, 4 the test modal, 5 right after its first button, 6 after 2.1 more seconds, 7 after
		// cancelling out.
		string[] run = InHangar(data, "screen; tree Canvas/Hangar/ModelPos; click Canvas/Hangar/Loadout; frames 2; screen; "
			+ "click Canvas/Loadout/EVA; click Canvas/Loadout/Preset1; click Canvas/Loadout/Go; seconds 2; screen; "
			+ "call Canvas/ModalController HangarModalController.TestC; screen; click Canvas/ModalPanel/Panel/Button1; frames 1; screen; "
			+ "seconds 2.1; screen; press UICancel; seconds 2; screen").Split("scene: ");
		Assert.Contains("Canvas/Hangar/Pilot: sprite ROB", run[1]);
		Assert.Contains("Plane [UISkinsLoader]", run[1]);
		Assert.Contains("KATZEFUNF [MeshRenderer]", run[1]);
		Assert.Contains("Loadout/Preset1/Name: APPLEFALL", run[2]);
		Assert.Contains("Loadout/Preset1/Hunter: sprite KNIGHT", run[2]);
		Assert.Contains("Canvas/Hangar/Pilot: sprite EVA", run[3]);
		// Checks the live save, not the file: choosing Preset1 and Go was enough to carry preset
		// 1's marker into it, with no Equip step.
		Assert.Equal(42, SaveDataManager.i.save.hunterUpgrade1);
		Assert.Contains("Panel/Question: This is an announcement!", run[4]);
		Assert.Contains("Panel/Button1/Text: Yes!", run[4]);
		Assert.Contains("Panel/Button2/Text: No!", run[4]);
		// The answer text appears right after the click and is gone 2.1 seconds later.
		Assert.Contains("Canvas/Display: Heck, yeah!", run[5]);
		Assert.DoesNotContain("Question", run[5]);
		Assert.DoesNotContain("Heck", run[6]);
		// Each piece begins with the scene name, so the cancel has left the hangar for the main
		// menu.
		Assert.StartsWith("MainMenu", run[7]);
	}

	[Fact]
	public void PilotsSpendExtraPointsAndTheNextRunShowsThem()
	{
		// Level 3 with two spare points. IncreaseStat's arguments 0 and 2 reach Skill1 and Skill3,
		// as the dump afterwards shows.
		string data = Play.NewSave(s => { s.rob_level = 3; s.rob_ExtraPoints = 2; });
		string run = InHangar(data, "click Canvas/Hangar/Pilots; frames 2; screen; call Canvas/Pilots PilotsMenu.IncreaseStat 0; "
			+ "call Canvas/Pilots PilotsMenu.IncreaseStat 2; screen; press UICancel; frames 2");
		Assert.Contains("Pilots/Level: 3", run);
		Assert.Contains("Pilots/ExtraPoints: +2", run);
		// No dump follows the cancel, so the last dump is the one taken right after both
		// increases.
		string after = Play.LastScreen(run);
		Assert.Contains("Skill1/Points: 1", after);
		Assert.Contains("Skill3/Points: 1", after);
		Assert.Contains("Pilots/ExtraPoints: 0", after);
		SaveData saved = Saved(data);
		// Each increase spends one spare point: 2 - 1 - 1 = 0, leaving Skill1 and Skill3 at 1 and
		// Skill2 untouched.
		Assert.Equal(new[] { 1, 0, 1, 0 }, new[] { saved.rob_Skill1Points, saved.rob_Skill2Points, saved.rob_Skill3Points, saved.rob_ExtraPoints });

		// A second run on the same directory starts from the saved file, so the points must
		// survive the restart.
		string next = Play.LastScreen(InHangar(data, "click Canvas/Hangar/Pilots; frames 2; screen"));
		Assert.Contains("Skill1/Points: 1", next);
		Assert.Contains("Skill3/Points: 1", next);
	}

	[Fact]
	public void PlanesBrowseOwnedPlanesPageBlueprintsAndEquipSavesThePreset()
	{
		// Levels 3 and 7 go on plane entries 2 and 7. EROSION's page titled "Blueprint level 7"
		// and the saved preset 2 for CYCLONE tie these entries to the planes shown.
		string data = Play.NewSave(s => { s.planeStats[2].level = 3; s.planeStats[7].level = 7; });
		// Pieces: 1 the planes page, 2 and 3 after each PrevItem, 4 the blueprint page as opened,
		// 5 after four Prev clicks, 6 after three Next clicks, 7 after Equip and cancel.
		string[] run = InHangar(data, "click Canvas/Hangar/Planes; frames 2; screen; press PrevItem; frames 2; screen; "
			+ "press PrevItem; frames 2; screen; click Canvas/Planes/Blueprint; frames 2; screen; "
			+ "click Canvas/Planes/BlueprintPage/Prev; click Canvas/Planes/BlueprintPage/Prev; click Canvas/Planes/BlueprintPage/Prev; "
			+ "click Canvas/Planes/BlueprintPage/Prev; frames 1; screen; click Canvas/Planes/BlueprintPage/Next; "
			+ "click Canvas/Planes/BlueprintPage/Next; click Canvas/Planes/BlueprintPage/Next; frames 1; screen; "
			+ "click Canvas/Planes/BlueprintPage/Back; click Canvas/Planes/Equip; press UICancel; frames 2; screen").Split("scene: ");
		Assert.Contains("Planes/PlaneName: sprite KATZEFUNF", run[1]);
		Assert.Contains("Planes/PlaneName: sprite EROSION", run[2]);
		Assert.Contains("Planes/Title7: Blueprint level 7", run[2]);
		Assert.Contains("Planes/PlaneName: sprite CYCLONE", run[3]);
		Assert.Contains("Planes/Stats/Armor/Value: 42", run[3]);
		Assert.Contains("Planes/Stats/Armor/Max: slider 0.4", run[3]);
		Assert.Contains("BlueprintPage/AFADED: AFADED", run[4]); // a level-3 plane opens at its own step, the third
		// Four Prev clicks from the opening step end on a page showing FADED but not MFADED. Three
		// Next clicks from there return to the AFADED page, without INCOMPLETE.
		Assert.Contains("BlueprintPage/FADED: FADED", run[5]);
		Assert.DoesNotContain("BlueprintPage/MFADED", run[5]);
		Assert.Contains("BlueprintPage/AFADED: AFADED", run[6]);
		Assert.DoesNotContain("BlueprintPage/INCOMPLETE", run[6]);
		Assert.Contains("Canvas/Hangar/Pilot", run[7]);
		// Equip wrote both the preset index and the plane type before the cancel took the run back
		// to the hangar.
		Assert.Equal(2, Saved(data).selectedPreset);
		Assert.Equal((int)PlaneType.CYCLONE, Saved(data).selectedPlane);
	}

	[Fact]
	public void WeaponsPageEquipsAWeaponAndEquipSavesIt()
	{
		string data = Play.NewSave();
		string run = InHangar(data, "click Canvas/Hangar/Planes; frames 2; click Canvas/Planes/Weapons; frames 2; "
			+ "click Canvas/Planes/WeaponsPage/MissilesDefault; frames 1; screen; click Canvas/Planes/WeaponsPage/Back; "
			+ "click Canvas/Planes/Equip; frames 1; screen");
		// The weapons page's loadout updates as soon as the weapon is clicked; after Back and
		// Equip the planes page shows the same weapon, and the file holds 4 for it.
		Assert.Contains("WeaponsPage/Loadout/Weapon1: sprite MissilesDefault", run);
		Assert.Contains("Canvas/Planes/Loadout/Weapon1: sprite MissilesDefault", Play.LastScreen(run));
		Assert.Equal(4, Saved(data).selectedWeapon);
	}

	[Fact]
	public void UpgradesPageFillsBothSlotsAndEquipSavesThem()
	{
		string data = Play.NewSave(Unlocks);
		string run = InHangar(data, "click Canvas/Hangar/Planes; frames 2; click Canvas/Planes/Upgrades; frames 2; "
			+ "click Canvas/Planes/UpgradesPage/AFTERBURNERS/Slots/SlotOne; click Canvas/Planes/UpgradesPage/DUALWEAPONRY/Slots/SlotTwo; "
			+ "frames 1; screen; click Canvas/Planes/UpgradesPage/Back; click Canvas/Planes/Equip");
		Assert.Contains("UpgradesPage/Loadout/Upgrade1: sprite AFTERBURNERS", run);
		Assert.Contains("UpgradesPage/Loadout/Upgrade2: sprite DUALWEAPONRY", run);
		// The file keeps one upgrade per slot, in the slot each was clicked into.
		Assert.Equal(3, Saved(data).slottedUpgrade1);
		Assert.Equal(7, Saved(data).slottedUpgrade2);
	}

	[Fact]
	public void WingmenPageEquipsHunterAndShieldAndEquipSavesThem()
	{
		string data = Play.NewSave(Unlocks);
		string run = InHangar(data, "click Canvas/Hangar/Planes; frames 2; click Canvas/Planes/Wingmen; frames 2; "
			+ "click Canvas/Planes/WingmenPage/KNIGHT; click Canvas/Planes/WingmenPage/BULLETSHIELDWINGMAN; frames 1; screen; "
			+ "click Canvas/Planes/WingmenPage/Back; click Canvas/Planes/Equip");
		Assert.Contains("WingmenPage/Loadout/Hunter1: sprite KNIGHT", run);
		Assert.Contains("WingmenPage/Loadout/Shield1: sprite BULLETSHIELDWINGMAN", run);
		Assert.Equal(42, Saved(data).hunterUpgrade1);
		Assert.Equal(38, Saved(data).shieldUpgrade1);
	}

	[Fact]
	public void WorkshopCountsBlueprintsSwapsViewsOpensPanelsAndAppliesADecal()
	{
		string data = Play.NewSave();
		// Two decals are added before the workshop opens, Stripes first, so the decal list's first
		// button reads Decal_Stripes and its second holds Squares.
		string[] run = InHangar(data, "call PlaneCollection PlaneCollection.AddDecal Decal_Stripes; call PlaneCollection PlaneCollection.AddDecal Decal_Squares; "
			+ "click Canvas/Hangar/Workshop; frames 2; "
			+ "screen; click Canvas/Workshop/Blueprints/View; tree Canvas/Workshop/Blueprints; screen; "
			+ "click Canvas/Workshop/Blueprints/LargeView/Close; tree Canvas/Workshop/Blueprints; screen; press NextItem; frames 2; "
			+ "tree Canvas/Workshop/Planes; click Canvas/Workshop/Planes/List/Content/PlaneButton(Clone)#2; click Canvas/Workshop/Planes/Decal; "
			+ "frames 1; screen; click Canvas/Workshop/Planes/DecalPanel/List/DecalButton(Clone)#2; click Canvas/Workshop/Planes/DecalPanel/Apply; "
			+ "press UICancel; frames 2; press UICancel; frames 2; "
			+ "click Canvas/Hangar/Pilots; frames 2; click Canvas/Pilots/Back").Split("scene: ");
		// A tree prints each child as two spaces, its name and " [", so these checks tell whether
		// List or LargeView is active under Blueprints after View (piece 1) and after Close (piece
		// 2).
		Assert.Contains("Blueprints/List/FADED/Count: 4", run[1]);
		Assert.Contains("  LargeView [", run[1]);
		Assert.DoesNotContain("  List [", run[1]);
		Assert.Contains("  List [", run[2]);
		Assert.DoesNotContain("LargeView [", run[2]);
		Assert.Contains("PlaneButton(Clone) [", run[3]);
		Assert.Contains("DecalPanel/Name: sprite APPLEFALL", run[4]);
		Assert.Contains("DecalPanel/List/DecalButton(Clone)/Text: Decal_Stripes", run[4]);
		Assert.Contains("Applying!", run[4]);
		Assert.Equal(new[] { DecalType.Decal_Squares }, Saved(data).planeStats[1].decals); // the second plane, the second decal
	}

	[Fact]
	public void WorkshopCancelClosesTheOpenViewAndThePartsPanelOpensWithNoParts()
	{
		// No screen comes before the first tree, so its output lands in piece 0, ahead of the
		// first "scene: ".
		string[] run = InHangar(Play.NewSave(), "click Canvas/Hangar/Workshop; frames 2; click Canvas/Workshop/Blueprints/View; press UICancel; frames 2; "
			+ "tree Canvas/Workshop/Blueprints; press NextItem; frames 2; click Canvas/Workshop/Planes/Upgrade; frames 2; screen; "
			+ "press UICancel; frames 2; screen").Split("scene: ");
		Assert.DoesNotContain("LargeView [", run[0]);
		Assert.Contains("  List [", run[0]);
		Assert.Contains("Planes/UpgradePanel/Name: sprite", run[1]);
		// The parts panel opens for a plane that has no parts without printing an exception.
		Assert.DoesNotContain("exception:", run[1]);
		Assert.DoesNotContain("Planes/UpgradePanel/", run[2]);
		// Cancelling the panel gives the selection back to the plane list.
		Assert.Contains("selected: Canvas/Workshop/Planes/List/Content/PlaneButton(Clone)", run[2]);
	}

	[Fact]
	public void WalletShowsCoinsAndTheNextRunKeepsThem()
	{
		string data = Play.NewSave();
		// The Pilots round trip runs before this run ends. The second run, which reads only the
		// file, must still show 150.
		string run = InHangar(data, "call CurrencyManager CurrencyManager.AddSilverCoins 150; frames 1; screen; "
			+ "click Canvas/Hangar/Pilots; frames 2; click Canvas/Pilots/Back; frames 2");
		Assert.Contains("Canvas/Wallet: Coins: 150", run);
		Assert.Contains("Canvas/Wallet: Coins: 150", InHangar(data, "screen"));
	}

	[Fact]
	public void SkillPointsStayWithinThePilotsLevel()
	{
		// Level 3 with all three points already in Skill2 and none spare.
		string data = Play.NewSave(s => { s.rob_level = 3; s.rob_Skill2Points = 3; });
		string r = "click Canvas/Pilots/ResetWindow/Skill";
		// Pieces: 1 after IncreaseStat 0, 2 the reset window, 3 after the arrow clicks, 4 after
		// one cancel, 5 after Confirm and a second cancel.
		string run = InHangar(data, "click Canvas/Hangar/Pilots; frames 2; call Canvas/Pilots PilotsMenu.IncreaseStat 0; screen; "
			+ "click Canvas/Pilots/Reset; frames 2; screen; " + r + "1/Down; " + r + "1/Up; " + r + "1/Down; " + r + "1/Down; "
			+ r + "2/Up; " + r + "2/Up; " + r + "3/Up; " + r + "3/Up; frames 1; screen; press UICancel; frames 2; screen; "
			+ "click Canvas/Pilots/ResetWindow/Confirm; frames 30; press UICancel; frames 2; screen");
		string[] s = run.Split("scene: ");
		// With no spare points, IncreaseStat 0 leaves Skill1 at 0.
		Assert.Contains("Skill1/Points: 0", s[1]);
		Assert.Contains("Pilots/ExtraPoints: 0", s[1]);
		// Reset turns Skill2's 3 points into spare points.
		Assert.Contains("Pilots/ExtraPoints: +3", s[2]);
		Assert.Contains("Skill2/Points: 0", s[2]);
		// Skill1 goes down (stays 0), up to 1, down to 0, down (stays 0). Skill2 goes up twice to
		// 2. Skill3's first Up takes the last point and its second does nothing: 0 + 2 + 1 = 3,
		// the level.
		Assert.Contains("Skill1/Points: 0", s[3]);
		Assert.Contains("Skill2/Points: 2", s[3]);
		Assert.Contains("Skill3/Points: 1", s[3]);
		Assert.Contains("Pilots/ExtraPoints: 0", s[3]);
		Assert.Contains("ResetWindow/Skill1/Level: Level 0", s[3]);
		// After the first cancel the Pilots page still shows; only Confirm and the second cancel
		// reach the hangar.
		Assert.Contains("Canvas/Pilots/Level: 3", s[4]);
		Assert.Contains("Canvas/Hangar/Pilot", s[5]);
		SaveData saved = Saved(data);
		// The file holds the redistributed points and no spares.
		Assert.Equal(new[] { 0, 2, 1, 0 }, new[] { saved.rob_Skill1Points, saved.rob_Skill2Points, saved.rob_Skill3Points, saved.rob_ExtraPoints });
	}

	[Fact]
	public void PilotsCycleOverUnlockedPilotsOnlyAndTheChoiceIsSaved()
	{
		// With pilot entry 3 unlocked, NextItem goes SIL, then ANDREA, then back to ROB, and
		// PrevItem returns to ANDREA.
		string data = Play.NewSave(s => s.unlocks.isPilotUnlocked[3].isUnlocked = true);
		string[] run = InHangar(data, "click Canvas/Hangar/Pilots; frames 2; press NextItem; seconds 1; screen; press NextItem; seconds 1; "
			+ "screen; press NextItem; seconds 1; screen; press PrevItem; seconds 1; screen; press UICancel; frames 2").Split("scene: ");
		Assert.Contains("Pilots/Name: sprite SIL", run[1]);
		Assert.Contains("Pilots/Name: sprite ANDREA", run[2]);
		Assert.Contains("Pilots/Name: sprite ROB", run[3]);
		Assert.Contains("Pilots/Name: sprite ANDREA", run[4]);
		// The pilot on show when the page is cancelled is the one saved.
		Assert.Equal((int)Characters.ANDREA, Saved(data).selectedPilot);
	}

	/// <summary>
	/// Each row gives the page to open, a locked item on it and the error kind the click must
	/// print. The first row only waits a frame, so it stays on the plane list.
	/// </summary>
	[Theory]
	[InlineData("frames 1", "Canvas/Planes/Planes/AKULA", "not interactable")]
	[InlineData("click Canvas/Planes/Weapons", "Canvas/Planes/WeaponsPage/BulletFlack", "not active")]
	[InlineData("click Canvas/Planes/Upgrades", "Canvas/Planes/UpgradesPage/HOOK/Slots/SlotOne", "not active")]
	[InlineData("click Canvas/Planes/Wingmen", "Canvas/Planes/WingmenPage/VETERAN", "not active")]
	public void LockedPlanesWeaponsAndUpgradesCannotBeChosen(string page, string item, string error)
	{
		string run = InHangar(Play.NewSave(Unlocks), "click Canvas/Hangar/Planes; frames 2; " + page + "; frames 2; click " + item);
		// A refused click is printed as "error: <kind>: <path>".
		Assert.Contains("error: " + error + ": " + item, run);
	}

	[Fact]
	public void TwoSlotUpgradeTakesBothSlotsAndOneUpgradeCannotFillBoth()
	{
		// MULTIDIRECTIONALGUN in SlotOne fills both slots. DUALWEAPONRY in SlotTwo then displaces
		// it and leaves slot one NONE. AFTERBURNERS clicked into SlotTwo and then SlotOne ends up
		// in slot one alone.
		string u = "click Canvas/Planes/UpgradesPage/";
		string[] run = InHangar(Play.NewSave(Unlocks), "click Canvas/Hangar/Planes; frames 2; click Canvas/Planes/Upgrades; frames 2; "
			+ u + "MULTIDIRECTIONALGUN/Slots/SlotOne; frames 1; screen; " + u + "DUALWEAPONRY/Slots/SlotTwo; frames 1; screen; "
			+ u + "AFTERBURNERS/Slots/SlotTwo; " + u + "AFTERBURNERS/Slots/SlotOne; frames 1; screen").Split("scene: ");
		Assert.Contains("UpgradesPage/Loadout/Upgrade1: sprite MULTIDIRECTIONALGUN", run[1]);
		Assert.Contains("UpgradesPage/Loadout/Upgrade2: sprite MULTIDIRECTIONALGUN", run[1]);
		Assert.Contains("UpgradesPage/Loadout/Upgrade1: sprite NONE", run[2]);
		Assert.Contains("UpgradesPage/Loadout/Upgrade2: sprite DUALWEAPONRY", run[2]);
		Assert.Contains("UpgradesPage/Loadout/Upgrade1: sprite AFTERBURNERS", run[3]);
		Assert.Contains("UpgradesPage/Loadout/Upgrade2: sprite NONE", run[3]);
	}

	/// <summary>
	/// Each row names the upgrade that opens the page's second slot, the item tried there, its
	/// expected loadout line, and the save field and value it must write.
	/// </summary>
	[Theory]
	[InlineData("DUALWEAPONRY", "Weapons", "LaserBeam", "Weapon2: sprite LaserBeam", "secondaryWeapon", 8)]
	[InlineData("NEXTGENWINGMAN", "Wingmen", "KNIGHT", "Hunter2: sprite KNIGHT", "hunterUpgrade2", 42)]
	public void SecondSlotOpensOnlyWithItsUpgrade(string upgrade, string page, string item, string shown, string field, int saved)
	{
		string data = Play.NewSave(Unlocks);
		// The first click on SlotTwo comes before the upgrade is slotted and must fail; the second
		// comes after and must succeed.
		string two = "click Canvas/Planes/" + page + "Page/" + item + "/SlotTwo";
		string run = InHangar(data, "click Canvas/Hangar/Planes; frames 2; click Canvas/Planes/" + page + "; frames 2; " + two + "; "
			+ "click Canvas/Planes/" + page + "Page/Back; click Canvas/Planes/Upgrades; frames 2; "
			+ "click Canvas/Planes/UpgradesPage/" + upgrade + "/Slots/SlotOne; click Canvas/Planes/UpgradesPage/Back; "
			+ "click Canvas/Planes/" + page + "; frames 2; " + two + "; frames 1; screen; click Canvas/Planes/" + page + "Page/Back; "
			+ "click Canvas/Planes/Equip");
		// Substring(6) drops the six characters of "click " to leave the path that the error line
		// quotes.
		Assert.Contains("error: not active: " + two.Substring(6), run);
		Assert.Contains(page + "Page/Loadout/" + shown, Play.LastScreen(run));
		// The field is looked up by name through reflection, and its boxed value is compared with
		// the expected int.
		Assert.Equal(saved, typeof(SaveData).GetField(field).GetValue(Saved(data)));
	}
}
