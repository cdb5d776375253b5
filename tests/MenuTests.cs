/*
 * Drives the main menu, level select, custom game, leaderboard, credits and level-up screens
 * through Play.Run command lists. It checks the printed text, the static state left after the run
 * (ObjectiveManager.i, GameController.isHardcore), the save file next to the data directory, and
 * PlayerPrefs. Several tests run twice on one directory, with the second run starting from what
 * the first saved. Outputs are split on "scene: ", so piece n holds the nth screen dump and the
 * output that follows it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Path prefixes shared by the assertions; each ends in "/" so a child name can be appended.
	/// </summary>
	const string Levels = "Canvas/LevelSelect/Scroll/Content/", Map = "Canvas/CustomGames/MapPanel/", Board = "Canvas/Leaderboard/";

	static string Save(string data) { return Path.Combine(data, "..", "SaveData.kgs"); }

	[Fact]
	public void HardcoreSetsObjectiveZeroSavesAndPlaysHardcoreButALaterCampaignLevelIsNot()
	{
		string data = Play.NewData();
		Play.Run(data, "seconds 3");
		// Backdates the save's write time, so a later year after the Hardcore run proves that run
		// wrote the file.
		File.SetLastWriteTimeUtc(Save(data), new DateTime(2000, 1, 1));
		// Objective 5 is made active first, so reading 0 afterwards shows Hardcore replaced it.
		string run = Play.Run(data, "seconds 3", "call ObjectiveManager ObjectiveManager.SetActiveIndex 5",
			"click Canvas/MainMenu/Hardcore", "seconds 2", "screen");
		Assert.StartsWith("scene: Gameplay Scene", Play.LastScreen(run));
		Assert.Equal(0, ObjectiveManager.i.activeObjectiveIndex);
		Assert.True(File.GetLastWriteTimeUtc(Save(data)).Year > 2000);
		Assert.True(GameController.isHardcore);

		// A second run picks campaign Level1. Objective 1 and a false isHardcore show the flag
		// does not carry into a campaign start.
		Play.Run(data, "seconds 3", "click Canvas/MainMenu/Campaign", "frames 2", "click " + Levels + "Level1", "seconds 2");
		Assert.Equal(1, ObjectiveManager.i.activeObjectiveIndex);
		Assert.False(GameController.isHardcore);
	}

	[Fact]
	public void LevelSelectShowsTheFirstLevelAndItsButtonStartsIt()
	{
		string data = Play.NewData();
		string run = Play.Run(data, "seconds 3", "click Canvas/MainMenu/Play", "click Canvas/MainMenu/Campaign", "frames 2", "screen",
			"click " + Levels + "Level1", "seconds 2", "screen");
		// Everything before the last dump is the level-select output; the last dump is the
		// gameplay scene.
		string menu = run.Substring(0, run.LastIndexOf("scene:"));
		Assert.Contains("Level1/Level_Title: Level1", menu);
		Assert.Contains("Level1/Rank: Unranked", menu);
		Assert.Contains("Level1/Best: Best Time : 0", menu);
		Assert.Contains("Canvas/LevelSelect/LevelText: 1", menu);
		Assert.Contains("Canvas/LevelSelect/PilotName: sprite ROB", menu);
		Assert.StartsWith("scene: Gameplay Scene", Play.LastScreen(run));
		Assert.Equal(1, ObjectiveManager.i.activeObjectiveIndex);
	}

	[Fact]
	public void LevelsOpenUpToTheOneAfterTheHighestReachedAndALockedOneCannotBeChosen()
	{
		// With highest reached level 10, Level11 is the last one open.
		string data = Play.NewSave(save => save.highestReachedLevel = 10);
		string run = Play.Run(data, "seconds 3", "click Canvas/MainMenu/Campaign", "frames 2", "select " + Levels + "Level11",
			"frames 1", "screen", "select " + Levels + "Level12", "click " + Levels + "Level12", "frames 1", "screen");
		// The Level12 attempts leave an error line; the screen after them still shows level 11,
		// and objective 11 is active.
		string open = run.Substring(0, run.LastIndexOf("scene:")), after = Play.LastScreen(run);
		Assert.Contains("Level11/Level_Title: Level11", open);
		Assert.DoesNotContain("Level12/", open);
		Assert.Contains("Canvas/LevelSelect/PilotName: sprite SIL", open);
		Assert.Contains("error: not active: " + Levels + "Level12", run);
		Assert.Contains("Canvas/LevelSelect/LevelText: 11", after);
		Assert.Equal(11, ObjectiveManager.i.activeObjectiveIndex);

		// Cancelling out of level select returns to the main menu's loadout view.
		run = Play.Run(data, "seconds 3", "click Canvas/MainMenu/Campaign", "frames 2", "press UICancel", "frames 2", "screen");
		Assert.Contains("Canvas/MainMenu/Loadout/PilotName: sprite ROB", Play.LastScreen(run));
		Assert.DoesNotContain("Canvas/LevelSelect/", Play.LastScreen(run));
	}

	[Fact]
	public void CustomGameChoicesRewriteObjective63AndAreSaved()
	{
		string data = Play.NewData();
		string run = Play.Run(data, "seconds 3", "click Canvas/MainMenu/CustomGames", "frames 2", "click Canvas/CustomGames/Map",
			"click " + Map + "Time2", "click " + Map + "Weather1", "click " + Map + "Size1", "click " + Map + "Theme2", "screen",
			"click Canvas/CustomGames/Enemies", "click Canvas/CustomGames/EnemiesPanel/Enemy3", "screen",
			"click Canvas/CustomGames/Play", "seconds 2", "screen");
		Assert.Contains(Map + "Time2: toggle on", run);
		Assert.Contains(Map + "Time0: toggle off", run);
		Assert.Contains(Map + "Weather1: toggle on", run);
		Assert.Contains(Map + "Size1: toggle on", run);
		Assert.Contains(Map + "Theme2: toggle on", run);
		Assert.Contains("EnemiesPanel/Enemy3: toggle off", run);
		Assert.StartsWith("scene: Gameplay Scene", Play.LastScreen(run));
		ObjectiveComponent o = ObjectiveManager.i.objectives[63];
		Assert.Equal(63, ObjectiveManager.i.activeObjectiveIndex);
		Assert.Equal(1000, o.size);
		Assert.Equal(WeatherComponent.DayNightCycle.NIGHT_RAIN, o.GetComponent<WeatherComponent>().dayNight);
		CustomData saved = SaveLoad.Load(Save(data)).selectedEnemies;
		// Time2, Weather1 and Theme2 are saved as 2, 1 and 2, and Size1 as the large-map flag.
		Assert.Equal(new[] { 2, 1, 2 }, new[] { saved.selectedTime, saved.selectedWeather, saved.selectedTheme });
		Assert.True(saved.b_largeMapSize);
		Assert.False(saved.toggledEnemies[3]);
	}

	[Fact]
	public void TheDayCycleStaysWithWeather4AndWeather3WithTime4AndTheCustomGameFliesTheCycle()
	{
		string run = Play.Run(Play.NewData(), "seconds 3", "click Canvas/MainMenu/CustomGames", "frames 2", "click Canvas/CustomGames/Map",
			"click " + Map + "Weather3", "screen", "click " + Map + "Time3", "screen", "click Canvas/CustomGames/Play", "seconds 2");
		string[] s = run.Split("scene: ");
		Assert.Contains(Map + "Weather3: toggle on", s[1]);
		Assert.Contains(Map + "Time4: toggle on", s[1]);
		Assert.Contains(Map + "Time3: toggle on", s[2]);
		Assert.Contains(Map + "Weather4: toggle on", s[2]);
		Assert.Equal(WeatherComponent.DayNightCycle.DAY_CIRCLE, ObjectiveManager.i.objectives[63].GetComponent<WeatherComponent>().dayNight);
		Assert.True(GameObject.Find("Main Camera").GetComponent<Animator>().GetBool("looping"));
	}

	[Fact]
	public void OnlyUnlockedMapsAndModifiersCanBeChosen()
	{
		string data = Play.NewData();
		string run = Play.Run(data, "seconds 3", "call ObjectiveManager/Level15 RewardsComponent.GiveAward",
			"call ObjectiveManager/Level8 RewardsComponent.GiveAward", "click Canvas/MainMenu/CustomGames", "frames 2",
			"click Canvas/CustomGames/Map", "click " + Map + "NextMap", "click " + Map + "NextMap", "screen",
			"click Canvas/CustomGames/Modifiers", "click Canvas/CustomGames/ModifiersPanel/Modifier0",
			"click Canvas/CustomGames/ModifiersPanel/Modifier1", "click Canvas/CustomGames/Play", "frames 1");
		Assert.Contains(Map + "MapName: DESERT", run);
		Assert.Contains("error: not interactable: Canvas/CustomGames/ModifiersPanel/Modifier0", run);
		Assert.Equal(Environments.DESERT, ObjectiveManager.i.objectives[63].environment);
		Assert.Equal(new[] { Conditions.GameplayModifiers.BULLET_VOLLEY }, ObjectiveManager.i.objectives[63].GetComponent<Conditions>().Modifiers);
	}

	[Fact]
	public void QuickPlayScoresShowInTheGlobalFriendsAndLocalViews()
	{
		string data = Play.NewData();
		string add = "call SteamTest SteamTest.AddScoreToLeaderboard ";
		string run = Play.Run(data, "seconds 3", add + "1200", add + "800", add + "1500", "click Canvas/MainMenu/Leaderboard",
			"frames 1", "screen", "frames 1", "screen", "click " + Board + "Friends", "frames 2", "screen",
			"click " + Board + "Local", "frames 1", "screen", "press UICancel", "frames 2", "screen");
		string[] s = run.Split("scene: ");
		Assert.Contains(Board + "Row1/Name: Loading...", s[1]);
		// The global and friends views show one row for the player, holding their best score.
		foreach (string view in new[] { s[2], s[3] })
		{
			Assert.Contains(Board + "Row1/Name: 1.   Player", view);
			Assert.Contains(Board + "Row1/Score: 1500", view);
			Assert.DoesNotContain("Row2", view);
		}
		// Removing "\r" makes the expected "\n" separators match whatever line endings the dump
		// uses.
		Assert.Contains(Board + "Row2/Name: 2.   Player\n" + Board + "Row2/Score: 1200\n" + Board + "Row3/Name: 3.   Player\n"
			+ Board + "Row3/Score: 800", s[4].Replace("\r", ""));
		Assert.DoesNotContain(Board, s[5]);
		Assert.Contains("selected: Canvas/MainMenu/Leaderboard", s[5]);
	}

	[Fact]
	public void TheGlobalViewShowsTenRowsAroundThePlayerOnABoardOfMore()
	{
		string data = Play.NewData();
		// Twelve lines of "score<tab>name", 100 to 1200. With 650 added the board has 13 entries,
		// more than the ten rows shown.
		File.WriteAllLines(Path.Combine(data, "steam_leaderboard_Highscore.txt"), Enumerable.Range(1, 12).Select(i => i * 100 + "\tPilot" + i));
		string run = Play.Run(data, "seconds 3", "call SteamTest SteamTest.AddScoreToLeaderboard 650", "click Canvas/MainMenu/Leaderboard", "frames 3", "screen");
		Assert.Contains(Board + "Row10/Score: ", Play.LastScreen(run));
		Assert.DoesNotContain("Error:", run);
	}

	[Fact]
	public void LocalTopTenKeepsTheTenBestInOrder()
	{
		string data = Play.NewData();
		// Twelve scores in mixed order; only the ten best, 1200 down to 300, should remain.
		int[] scores = { 300, 1200, 100, 700, 900, 500, 1100, 200, 800, 400, 1000, 600 };
		var commands = new List<string> { "seconds 3" };
		foreach (int sc in scores) commands.Add("call SteamTest SteamTest.AddScoreToLeaderboard " + sc);
		commands.AddRange(new[] { "click Canvas/MainMenu/Leaderboard", "frames 1", "click " + Board + "Local", "frames 1", "screen" });
		string run = Play.Run(data, commands.ToArray());
		string screen = Play.LastScreen(run).Replace("\r", "");
		// Row i must hold 1300 - 100i: row 1 is 1200 and row 10 is 300. The trailing "\n" stops
		// "Score: 100" from matching "Score: 1000" below.
		for (int i = 1; i <= 10; i++) Assert.Contains(Board + "Row" + i + "/Score: " + (1300 - 100 * i) + "\n", screen);
		Assert.DoesNotContain("Score: 200\n", screen);
		Assert.DoesNotContain("Score: 100\n", screen);
		// The local table is also kept in PlayerPrefs, under keys numbered from 1; no eleventh key
		// is written.
		Assert.Equal(1200, PlayerPrefs.GetInt("HighScore1score"));
		Assert.False(PlayerPrefs.HasKey("HighScore11score"));
	}

	[Fact]
	public void CreditsOpenAndCloseAndPilotStoryPlaysAVideo()
	{
		string data = Play.NewData();
		string run = Play.Run(data, "seconds 3", "click Canvas/MainMenu/Credits", "frames 2", "screen", "click Canvas/Credits/Back",
			"frames 2", "screen", "click Canvas/MainMenu/PilotStory", "frames 2", "click Canvas/PilotStory/SIL");
		// No dump follows the SIL click, so its video message lands in piece 2 after the main menu
		// dump.
		string[] s = run.Split("scene: ");
		Assert.Contains("Canvas/Credits/Title: Credits", s[1]);
		Assert.DoesNotContain("Canvas/MainMenu/", s[1]);
		Assert.DoesNotContain("Canvas/Credits/", s[2]);
		Assert.Contains("selected: Canvas/MainMenu/Credits", s[2]);
		Assert.Contains("Playing video at index 1", s[2]);
	}

	// J35: a shot-down enemy's radar arrow and health bar leave the HUD with it.
	[Fact]
	public void AShotDownEnemysArrowAndHealthBarLeaveTheHud()
	{
		// The selected preset carries the SCANNER and EXTENDEDRADAR upgrades, which the arrow and
		// health-bar HUD elements are checked with.
		string data = Play.NewSave(save =>
		{
			save.planeStats[save.selectedPreset].upgradeSlot1 = (int)UpgradeType.SCANNER;
			save.planeStats[save.selectedPreset].upgradeSlot2 = (int)UpgradeType.EXTENDEDRADAR;
		});
		string run = Play.Run(data, "seconds 3", "call Canvas/MainMenu MainMenu.PlayButton", "seconds 2", "press Fire 600", "axis Accelerate 1 30",
			"seconds 5", "screen", "tree Canvas");
		Assert.Contains("Canvas/HUD/Score: 000200", run);
		Assert.Contains("  Arrow(Clone) [Image]", run);
		// A tree lists an object's components in brackets, so "[]" would be an arrow or health bar
		// left behind without its Image.
		Assert.DoesNotContain("Arrow(Clone) []", run);
		Assert.DoesNotContain("HealthBar(Clone) []", run);
	}

	// J37: with all six wingman upgrades unlocked, a level-up offers other unlocks in the third place.
	[Fact]
	public void ALevelUpWithEveryWingmanUpgradeUnlockedOffersAnotherUnlock()
	{
		// 40 experience and every wingman upgrade unlocked, so a level-up cannot offer a wingman
		// upgrade.
		string data = Play.NewSave(save =>
		{
			save.rob_exp = 40;
			for (int i = 0; i < 6; i++) save.unlocks.isWingmanUpgradeUnlocked[i].isUnlocked = true;
		});
		// This overload takes a setup action. It registers a Boot scene builder that changes the
		// first objective after the usual build.
		string run = Play.Run(data, () => SceneManager.RegisterScene("Boot", () =>
		{
			BootScene.Build(); // quick play's plane dies at the first hit and it has one life
			var o = GameObject.Find("ObjectiveManager").transform.GetChild(0);
			o.GetComponent<PilotComponent>().playerLives = 1;
			var lo = o.GetComponent<LoadoutComponent>();
			foreach (var l in lo.tagTeamObjectiveLoadout.Append(lo.objectiveLoadout)) l.armor = 1;
		}), "seconds 3", "call Canvas/MainMenu MainMenu.PlayButton", "seconds 2", "press Fire 1200", "press Decellerate 1200", "seconds 18",
			"call Canvas/SimCompleted SimCompleted.EndGame", "seconds 1", "click Canvas/GameOver/LevelUp/Skill1/Increase",
			"click Canvas/GameOver/LevelUp/Confirm", "frames 1", "screen");
		// Takes the text after "Option2/Name: " up to the end of its line, the third offer on the
		// level-up screen.
		string offer = Play.LastScreen(run).Split("Option2/Name: ")[1].Split("\n")[0];
		// The offer must parse as an UpgradeType ordered before BULLETSHIELDWINGMAN; the offer
		// text is the failure message.
		Assert.True(Enum.TryParse(offer, out UpgradeType u) && u < UpgradeType.BULLETSHIELDWINGMAN, offer);
	}
}
