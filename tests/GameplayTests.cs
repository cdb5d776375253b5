using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameplayTests
{
	const string QuickPlay = "seconds 3; call Canvas/MainMenu MainMenu.PlayButton; seconds 2";
	const string Level1 = "seconds 3; click Canvas/MainMenu/Campaign; seconds 1; select Canvas/LevelSelect/Scroll/Content/Level1; "
		+ "click Canvas/LevelSelect/Scroll/Content/Level1; frames 3";
	const string Start = "click Canvas/Dialogue/Skip; frames 2; click Canvas/ObjectivePreGame/Start; seconds 2";

	/// <summary>Runs the game on data (commands separated by "; "); level changes the objectives (ObjectiveManager's
	/// children) and the save's first values as a level designer would, before the boot scene wakes.</summary>
	static string Run(string data, Action<Transform, SaveData> level, string commands)
	{
		return Play.Run(data, level == null ? null : () => SceneManager.RegisterScene("Boot", () =>
		{
			BootScene.Build();
			level(GameObject.Find("ObjectiveManager").transform, GameObject.Find("SaveDataManager").GetComponent<SaveDataManager>().save);
		}), commands.Split("; "));
	}

	/// <summary>Objective n's plane dies at the first hit and the player has the given lives.</summary>
	static void Fragile(Transform objectives, int n, int lives)
	{
		var o = objectives.GetChild(n);
		o.GetComponent<PilotComponent>().playerLives = lives;
		var lo = o.GetComponent<LoadoutComponent>();
		foreach (var s in lo.tagTeamObjectiveLoadout.Append(lo.objectiveLoadout)) s.armor = 1;
	}

	/// <summary>n one-second steps, each followed by a screen.</summary>
	static string Watch(int n) { return string.Join("; ", Enumerable.Repeat("seconds 1; screen", n)); }

	static string[] Screens(string run) { return run.Split("scene: ").Skip(1).ToArray(); }

	/// <summary>What a screen shows for path ("path: value"), or null.</summary>
	static string Shown(string screen, string path)
	{
		var m = Regex.Match(screen, "^" + Regex.Escape(path) + ": (.*)$", RegexOptions.Multiline);
		return m.Success ? m.Groups[1].Value : null;
	}

	static float Fill(string screen, string path) { return P(Shown(screen, path).Substring(5)); }

	/// <summary>The world positions `tree` printed for objects named name, in order.</summary>
	static Vector3[] Positions(string run, string name)
	{
		return Regex.Matches(run, "^" + Regex.Escape(name) + @" \[.*\] \((.*), (.*), (.*)\)$", RegexOptions.Multiline).Select(m =>
			new Vector3(P(m.Groups[1].Value), P(m.Groups[2].Value), P(m.Groups[3].Value))).ToArray();
	}

	static float P(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>The HUD timer of a screen in seconds.</summary>
	static float Timer(string screen)
	{
		string t = Shown(screen, "Canvas/HUD/Timer");
		return int.Parse(t.Substring(0, t.IndexOf(':'))) * 60 + P(t.Substring(t.IndexOf(':') + 1));
	}

	[Fact]
	public void CampaignLevelTypesItsBriefingPagesAndSkipsToThePreGameWhoseStartRunsTheTimer()
	{
		string[] s = Screens(Run(Play.NewData(), null, Level1 + "; screen; seconds 1; screen; click Canvas/Dialogue/Next; seconds 1; screen; "
			+ "click Canvas/Dialogue/Previous; seconds 1; screen; click Canvas/Dialogue/Skip; frames 2; screen; "
			+ "click Canvas/ObjectivePreGame/Start; seconds 2; screen"));
		Assert.Equal(new[] { "Le", "Level 1 briefing.", "Meet the objective before the time runs out.", "Level 1 briefing.", null },
			s.Take(5).Select(x => Shown(x, "Canvas/Dialogue/Text")));
		Assert.Equal("Time Limit: 120", Shown(s[4], "Canvas/ObjectivePreGame/TimeLimit"));
		Assert.Null(Shown(s[4], "Canvas/HUD/Timer"));
		Assert.StartsWith("0:01.", Shown(s[5], "Canvas/HUD/Timer"));
	}

	[Fact]
	public void QuickPlaySpawnsThePlayerRunsTimerScoreAndComboAndRespawnsAfterADeath()
	{
		string run = Run(Play.NewData(), (o, save) => { Fragile(o, 0, 2); save.rob_exp = 525; }, QuickPlay + "; press Decellerate 1200; screen; " + Watch(18));
		string[] s = Screens(run);
		Assert.Null(Shown(s[0], "Canvas/Dialogue/Text"));
		Assert.Equal("000000 1x", Shown(s[0], "Canvas/HUD/Score") + " " + Shown(s[0], "Canvas/HUD/Combo"));
		Assert.StartsWith("0:01.", Shown(s[0], "Canvas/HUD/Timer"));
		Assert.StartsWith("0:19.", Shown(s[18], "Canvas/HUD/Timer"));
		Assert.Contains(s, x => Shown(x, "Canvas/HUD/Score") == "000200" && Shown(x, "Canvas/HUD/Combo") == "2x");
		int dead = Array.FindIndex(s, x => Shown(x, "Canvas/HUD/Health") == "fill 0");
		Assert.True(dead > 0);
		Assert.Equal("fill 0", Shown(s[dead + 4], "Canvas/HUD/Health"));
		Assert.Equal("fill 0.8", Shown(s[dead + 6], "Canvas/HUD/Health"));
		Assert.Equal("fill 0.5", Shown(s[dead + 6], "Canvas/HUD/Exp")); // the respawned pilot's saved XP, halfway into level 1
		Assert.DoesNotContain("Out Of Lives", run);
	}

	// Quick play flies the hangar preset's plane, here COWBOYDANGER.
	[Fact]
	public void QuickPlayFliesThePlaneOfTheSelectedPreset()
	{
		string data = Play.NewData();
		Play.Run(data, "seconds 3");
		string file = Path.Combine(data, "..", "SaveData.kgs");
		SaveData save = SaveLoad.Load(file);
		save.selectedPreset = save.selectedPlane = (int)PlaneType.COWBOYDANGER;
		SaveLoad.Save(file, save);
		string run = Run(data, null, QuickPlay + "; tree Player_0");
		Assert.Contains("\n    cowboydanger [", run);
		Assert.DoesNotContain("akula", run);
	}

	[Fact]
	public void FlightControlsMoveAndTurnThePlaneThrottleOverheatsSharpTurnsMakeDizzyAndTheCameraFollows()
	{
		string run = Run(Play.NewData(), null, QuickPlay + "; tree Player_0; seconds 1; tree Player_0; press Roll Left 2; seconds 1; tree Player_0; "
			+ "axis MoveHorizontal 1 60; seconds 1; tree Player_0; tree CameraRig; press Decellerate 60; seconds 1; tree Player_0; "
			+ "press Accelerate 330; seconds 1; screen; seconds 2; screen; seconds 2; screen; "
			+ "axis MoveHorizontal 1 120; press Roll Right 120; seconds 2; screen");
		Vector3[] p = Positions(run, "Player_0");
		Vector3 rig = Positions(run, "CameraRig")[0];
		string[] s = Screens(run);
		Assert.Equal(0, p[1].x);
		Assert.True(p[1].z - p[0].z > 8);
		Assert.Equal(-10, p[2].x, 0.5f);
		Assert.True(p[3].x > p[2].x + 2);
		Assert.True(new Vector3(rig.x - p[3].x, 0, rig.z - p[3].z).magnitude < 5);
		Assert.True((p[4] - p[3]).magnitude < (p[1] - p[0]).magnitude - 2);
		float[] throttle = s.Take(3).Select(x => Fill(x, "Canvas/HUD/Throttle")).ToArray(); // falls, then refills once overheated
		Assert.True(throttle[0] < 0.8f && throttle[1] < throttle[0] - 0.3f && throttle[2] > throttle[1] + 0.1f);
		Assert.Equal(0, Fill(s[0], "Canvas/HUD/Dizzy"));
		Assert.True(Fill(s[3], "Canvas/HUD/Dizzy") > 0.3f);
	}

	// A level-10 pilot fills the special in 75 points, not 100: three hits of 25 (a special stat of 50) make it ready,
	// and the ready sign comes when the charge meets the full mark exactly.
	[Fact]
	public void APilotsLevelShortensTheSpecialAndAChargeThatMeetsTheMarkShowsItReady()
	{
		string[] s = Screens(Run(Play.NewData(), (o, save) => { save.rob_exp = 100000; o.GetChild(0).GetComponent<LoadoutComponent>().objectiveLoadout.special = 50; },
			QuickPlay + "; press Fire 900; " + Watch(15)));
		Assert.Contains(s, x => Shown(x, "Canvas/HUD/Special") == "fill 0.667");
		Assert.Contains(s, x => Shown(x, "Canvas/HUD/SpecialReady") != null);
	}

	// Eva's special lends the plane 1000 armour for its time; with her Iron Skin raising armour by a tenth, the plane ends
	// with the armour it started with.
	[Fact]
	public void EvasArmourSpecialGivesTheArmourBackExactlyWhenItEnds()
	{
		Action<Transform, SaveData> eva = (o, save) =>
		{
			save.selectedPilot = (int)Characters.EVA;
			save.eva_Skill3Points = 2;
			o.GetChild(0).GetComponent<LoadoutComponent>().objectiveLoadout.special = 50;
		};
		const string Charge = QuickPlay + "; press Fire 600; seconds 10";
		Run(Play.NewData(), eva, Charge);
		float before = GameObject.Find("Player_0").GetComponent<Plane>().Armor;
		string run = Run(Play.NewData(), eva, Charge + "; press UseSpecial 3; frames 5; screen; seconds 7");
		Assert.Contains("Canvas/HUD/Special: fill 0\n", run);
		Assert.Equal(before, GameObject.Find("Player_0").GetComponent<Plane>().Armor, 3);
	}

	// A custom game with decreasing stats (its percentage 0 here) leaves a plane whose Iron Skin raises its armour by a tenth
	// as it was; the raised value is not written back into the base armour over and over.
	[Fact]
	public void DecreasingStatsNeverRaiseTheStatsOfAPlaneWithBonuses()
	{
		string data = Play.NewSave(save =>
		{
			save.selectedPilot = (int)Characters.EVA;
			save.eva_Skill3Points = 2;
			save.unlocks.isModifierUnlocked[8] = save.selectedEnemies.modifierOn[8] = true; // decreasing stats
		});
		Run(data, null, "seconds 3; click Canvas/MainMenu/CustomGames; frames 2; click Canvas/CustomGames/Modifiers; click Canvas/CustomGames/Play; seconds 4");
		Assert.Equal(66, GameObject.Find("Player_0").GetComponent<Plane>().Armor, 3); // the preset's 60 and a tenth
	}

	// Every hit shakes the camera for a few steps; after each shake it is back at its own angle, so shakes don't add up.
	[Fact]
	public void TheCameraShakesOnHitsAndComesBackToItsAngle()
	{
		string run = Run(Play.NewData(), null, QuickPlay + "; press Decellerate 1200; seconds 15");
		Assert.Contains("PlaySFX Player_Hit", run);
		Assert.True(Quaternion.Angle(Camera.main.transform.rotation, Quaternion.Euler(65, 0, 0)) < 0.01f);
	}

	// The stealth body fades the plane out over frames, not all at once, and fades it back in the same way.
	[Fact]
	public void StealthFadesThePlaneOutAndBackInOverTime()
	{
		string data = Play.NewSave(save => save.planeStats[save.selectedPreset].upgradeSlot1 = (int)UpgradeType.STEALTHBODY);
		Func<float> alpha = () => GameObject.Find("Player_0").GetComponentInChildren<SkinTransparency>().renders[0].material.color.a;
		Run(data, null, QuickPlay + "; press UseUpg1 3; frames 30");
		Assert.InRange(alpha(), 0.3f, 0.9f);
		// used again as its cooldown ends, while it still fades back in, it fades out and back in once more
		Run(data, null, QuickPlay + "; press UseUpg1 3; seconds 10.5; press UseUpg1 3; seconds 30");
		Assert.Equal(1, alpha());
	}

	[Theory]
	[InlineData(200, -1)]
	[InlineData(1720, 1)]
	public void WithMouseAimOnTheMouseLeftOrRightOfCentreTurnsThePlaneThatWay(int x, int side)
	{
		string run = Run(Play.NewData(), null, "seconds 3; call Canvas/Settings SettingsMenu.MouseControl true; call Canvas/MainMenu MainMenu.PlayButton; "
			+ "seconds 2; press Fire 2; mouse " + x + " 540; seconds 1; tree Player_0");
		Assert.True(side * Positions(run, "Player_0")[0].x > 5);
	}

	[Fact]
	public void PauseShowsPilotAndPlaneAndStopsTheTimerResumeGoesOnRestartReloadsAndQuitOpensLevelSelect()
	{
		string[] s = Screens(Run(Play.NewData(), null, Level1 + "; " + Start + "; screen; press Pause 2; frames 2; screen; seconds 1; "
			+ "click Canvas/PauseMenu/Resume; frames 1; screen; seconds 1; screen; press Pause 2; frames 2; click Canvas/PauseMenu/Restart; "
			+ "seconds 2; screen; " + Start + "; press Pause 2; frames 2; click Canvas/PauseMenu/Quit; seconds 3; screen"));
		Assert.Null(Shown(s[1], "Canvas/HUD/Timer"));
		Assert.Equal("sprite ROB", Shown(s[1], "Canvas/PauseMenu/PilotName"));
		Assert.NotNull(Shown(s[1], "Canvas/PauseMenu/PlaneName"));
		Assert.Null(Shown(s[2], "Canvas/PauseMenu/PilotName"));
		Assert.True(Timer(s[2]) - Timer(s[0]) < 0.1f);
		Assert.True(Timer(s[3]) - Timer(s[2]) > 0.5f);
		Assert.Equal("Level 1 briefing.", Shown(s[4], "Canvas/Dialogue/Text"));
		Assert.StartsWith("MainMenu", s[5]);
		Assert.Contains("selected: Canvas/LevelSelect/", s[5]);
	}

	// A campaign level flies its own plane and pilot: the pause menu shows the stats and skill points the plane flies with,
	// not the save's.
	[Fact]
	public void CampaignPauseShowsTheLevelsOwnStatsAndSkillPointsThePlaneFliesWith()
	{
		string run = Run(Play.NewData(), (o, save) => { save.rob_Skill1Points = 2; save.rob_exp = 100000; }, Level1 + "; " + Start + "; press Pause 2; frames 2; screen");
		Assert.Equal("110", Shown(run, "Canvas/PauseMenu/Armor/Value"));
		Assert.Equal("100000 / 100000", Shown(run, "Canvas/PauseMenu/ExpText")); // a pilot at the top level
		Assert.Equal("0", Shown(run, "Canvas/PauseMenu/Skill1/Points"));
		var player = GameObject.Find("Player_0");
		Assert.Equal(110, player.GetComponent<Plane>().Armor);
		Assert.Equal(0, player.GetComponent<Pilot>().skills[0].level);
	}

	[Fact]
	public void PauseFreezesTheWorldCancelResumesAfterAQuarterSecondAndQuitFromACustomGameOpensCustomGames()
	{
		string run = Run(Play.NewData(), null, "seconds 3; click Canvas/MainMenu/CustomGames; frames 2; click Canvas/CustomGames/Play; seconds 3; screen; "
			+ "press Pause 2; frames 2; tree Player_0; screen; seconds 1; tree Player_0; press UICancel; frames 13; screen; "
			+ "seconds 1; tree Player_0; screen; press Pause 2; frames 2; click Canvas/PauseMenu/Quit; seconds 3; screen");
		string[] s = Screens(run);
		Vector3[] p = Positions(run, "Player_0");
		Assert.Null(Shown(s[0], "Canvas/Dialogue/Text"));
		Assert.NotNull(Shown(s[1], "Canvas/PauseMenu/PilotName"));
		Assert.Equal(p[0], p[1]);
		Assert.True((p[2] - p[1]).magnitude > 5);
		Assert.True(Timer(s[2]) - Timer(s[0]) < 0.1f);
		Assert.True(Timer(s[3]) - Timer(s[2]) > 0.5f);
		Assert.StartsWith("MainMenu", s[4]);
		Assert.Contains("selected: Canvas/CustomGames/", s[4]);
	}

	[Fact]
	public void OutOfLivesEndsTheGameWithResultsAndLevelUpPointsAndAnUnlockThatTheNextSaveKeeps()
	{
		string data = Play.NewData();
		// The XP comes from a shot-down hunter (a ramming kills the plane first, and its XP comes after the pilot is saved);
		// the level-up points and the unlock reach the save file as the game-over screen is left.
		string[] s = Screens(Run(data, (o, save) => { Fragile(o, 0, 1); save.rob_exp = 40; }, QuickPlay
			+ "; press Fire 1200; press Decellerate 1200; seconds 18; screen; call Canvas/SimCompleted SimCompleted.EndGame; seconds 1; screen; "
			+ "click Canvas/GameOver/LevelUp/Skill1/Increase; screen; click Canvas/GameOver/LevelUp/Confirm; frames 1; screen; "
			+ "click Canvas/GameOver/Upgrades/Option0; seconds 2; click Canvas/GameOver/Upgrades/Continue; frames 1; screen; "
			+ "click Canvas/GameOver/Quit; seconds 3; screen"));
		Assert.Equal("Sim Completed", Shown(s[0], "Canvas/SimCompleted/Text"));
		Assert.Equal("1", Shown(s[1], "Canvas/GameOver/Level"));
		foreach (string stat in new[] { "EnemiesDestroyed", "Points", "DamageReceived" })
			Assert.True(int.Parse(Shown(s[1], "Canvas/GameOver/Finished/" + stat)) > 1);
		Assert.StartsWith("0:1", Shown(s[1], "Canvas/GameOver/Finished/TotalTime"));
		Assert.Equal("1", Shown(s[1], "Canvas/GameOver/LevelUp/Points"));
		Assert.Equal("Level 1", Shown(s[2], "Canvas/GameOver/LevelUp/Skill1/Level"));
		string unlocked = Shown(s[3], "Canvas/GameOver/Upgrades/Option0/Name");
		Assert.Null(Shown(s[4], "Canvas/GameOver/Upgrades/Option0/Name"));
		Assert.StartsWith("MainMenu", s[5]);

		string next = Play.LastScreen(Run(data, null, "seconds 3; screen"));
		Assert.Contains("Canvas/MainMenu/Loadout/Level: 1", next);
		Assert.Contains("Canvas/MainMenu/Loadout/Skill2/Points: 1", next);
		Assert.True(SaveLoad.Load(Path.Combine(data, "..", "SaveData.kgs")).unlocks.isUpgradeUnlocked[(int)Enum.Parse<UpgradeType>(unlocked)].isUnlocked);
	}

	[Fact]
	public void TagTeamLevelRespawnsAsTheNextPilotAndEndsInFailureWhenTheObjectivesLivesRunOut()
	{
		string run = Run(Play.NewData(), (o, _) => Fragile(o, 61, 2), "seconds 3; call ObjectiveManager ObjectiveManager.SetActiveIndex 61; "
			+ "call Canvas/LevelSelect LevelSelectMenu.PlayButton; seconds 2; " + Start + "; press Decellerate 2400; screen; " + Watch(26));
		string[] s = Screens(run);
		Assert.Equal("sprite ROB", Shown(s[0], "Canvas/HUD/PilotFace"));
		int sil = Array.FindIndex(s, x => Shown(x, "Canvas/HUD/PilotFace") == "sprite SIL");
		Assert.True(sil > 0);
		Assert.Equal("fill 0", Shown(s[sil - 1], "Canvas/HUD/Health"));
		Assert.Equal("fill 0.8", Shown(s[sil], "Canvas/HUD/Health"));
		Assert.Contains("Player_0Out Of Lives", run);
		Assert.Equal("Sim Failed", Shown(s.Last(), "Canvas/SimFailed/Text"));
	}

	[Fact]
	public void HardcoreKillLevelsUpAndThePointsGoOnlyWhereThePlayerSpendsThemBeforeConfirm()
	{
		const string Row = "click Canvas/GameOver/LevelUp/Skill";
		string run = Run(Play.NewData(), (o, save) => { Fragile(o, 0, 1); save.rob_Skill1Points = 2; },
			"seconds 3; call Canvas/MainMenu MainMenu.PlayHardcoreButton; seconds 2; press Fire 1200; press Decellerate 1200; seconds 18; "
			+ "call Canvas/SimCompleted SimCompleted.EndGame; seconds 1; screen; " + Row + "0/Decrease; " + Row + "0/Increase; " + Row + "1/Increase; screen; "
			+ Row + "0/Decrease; screen; click Canvas/GameOver/LevelUp/Confirm; " + Row + "2/Increase; click Canvas/GameOver/LevelUp/Confirm; "
			+ "click Canvas/GameOver/Quit; seconds 3; screen");
		string[] s = Screens(run);
		Func<string, string> row = x => string.Join(" ", new[] { "Skill0/Level", "Skill1/Level", "Points" }.Select(k => Shown(x, "Canvas/GameOver/LevelUp/" + k)));
		Assert.Equal("1", Shown(s[0], "Canvas/GameOver/Level"));
		Assert.Equal(new[] { "Level 2 Level 0 1", "Level 3 Level 0 0", "Level 2 Level 0 1" }, s.Take(3).Select(row));
		Assert.Contains("error: not active: Canvas/GameOver/LevelUp/Confirm", run);
		Assert.Contains("Canvas/MainMenu/Loadout/Skill1/Points: 2", s[3]);
		Assert.Contains("Canvas/MainMenu/Loadout/Skill3/Points: 1", s[3]);
	}
}
