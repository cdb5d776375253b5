/*
 * Drives the game through Play.Run with typed commands and checks the settings menus from the
 * printed output and from the game's statics after the run. A second Play.Run on the same data
 * folder stands for a restart and reads the save the first run wrote. Several tests also read that
 * save file directly with SaveLoad.Load. Cmds joins the shared openSettings prefix, Times repeats
 * and single commands into one array, and checks on the final screen go through Play.LastScreen.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	/// <summary>
	/// Boot, click Settings in the main menu and let two frames pass, so every later command starts
	/// with the settings menu open.
	/// </summary>
	static readonly string[] openSettings = { "seconds 3", "click Canvas/MainMenu/Settings", "frames 2" };

	static string[] Cmds(params object[] parts)
	{
		// A string is not an IEnumerable<string>, so each string part falls to the cast and
		// becomes one element, while sequences are spread in place. Cmds(openSettings, "screen")
		// gives four commands. A part of any other type throws on the cast.
		return parts.SelectMany(p => p as IEnumerable<string> ?? new[] { (string)p }).ToArray();
	}

	static IEnumerable<string> Times(int n, string c) { return Enumerable.Repeat(c, n); }

	[Fact]
	public void WhatOneRunChangesAndSavesIsThereAfterARestart()
	{
		string data = Play.NewData();
		Play.Run(data, "seconds 3", "press NextItem", "frames 3", "call PlaneCollection PlaneCollection.UpgradePlane 3",
			"call CurrencyManager CurrencyManager.AddSilverCoins 120", "click Canvas/MainMenu/CustomGames", "frames 2",
			"call Canvas/CustomGames CustomGamesScreen.SelectEnemy 2", "call Canvas/CustomGames CustomGamesScreen.ToggleEnemy false",
			"call Canvas/CustomGames CustomGamesScreen.ExitButton", "frames 2", "click Canvas/MainMenu/Settings", "frames 2",
			"call Canvas/Settings SettingsMenu.MuteAll true", "click Canvas/Settings/Back");
		// Taken before the second run, to compare with the speed the restart loads.
		float speed = PlaneCollection.i.stats[3].speed;

		// Same data folder, so this run starts from the save the first one wrote.
		string run = Play.Run(data, "seconds 3", "screen");
		Assert.Contains("Loadout/PilotName: sprite SIL", run);
		Assert.Equal(speed, PlaneCollection.i.stats[3].speed);
		Assert.Equal(1, PlaneCollection.i.stats[3].level);
		Assert.Equal(120, CurrencyManager.i.GetSilverBalance());
		Assert.False(SaveDataManager.i.save.selectedEnemies.toggledEnemies[2]);
		Assert.True(SettingsManager.i.loadedData.isMute);
		Assert.Contains("[SoundManager] Mute True", run);
	}

	[Fact]
	public void SettingsChangedInTheMenusAreShownAgainAfterARestart()
	{
		string data = Play.NewData();
		string first = Play.Run(data, Cmds(openSettings, "click Canvas/Settings/Audio",
			"call Canvas/Settings SettingsMenu.ChangeMusicVolume 0.4", "press UICancel", "frames 2", "click Canvas/Settings/Graphics", "frames 1",
			"click Canvas/Settings/GraphicsPanel/Quality/Previous", "click Canvas/Settings/GraphicsPanel/Quality/Previous",
			"click Canvas/Settings/GraphicsPanel/Apply", "click Canvas/Settings/Gameplay", "click Canvas/Settings/GameplayPanel/MouseAim",
			"press UICancel", "frames 2", "press UICancel", "frames 2", "screen"));
		Assert.Contains("[SoundManager] SetVolumeMusic 0.4", first);
		Assert.DoesNotContain("Error:", first); // the graphics panel's first opening shows its refresh rate
		Assert.Contains("selected: Canvas/MainMenu/Settings", Play.LastScreen(first));
		// Read after the first run has returned, so it is the quality level the Apply click left
		// set.
		Assert.Equal(3, QualitySettings.GetQualityLevel());

		string run = Play.Run(data, Cmds(openSettings, "click Canvas/Settings/Audio", "frames 1", "screen",
			"click Canvas/Settings/Graphics", "frames 1", "screen", "click Canvas/Settings/Gameplay", "frames 1", "screen"));
		Assert.Contains("Canvas/Settings/AudioPanel/Music: slider 0.4", run);
		Assert.Contains("Canvas/Settings/GraphicsPanel/Quality: Good", run);
		Assert.Contains("Canvas/Settings/GameplayPanel/MouseAim: toggle on", run);
	}

	[Fact]
	public void CancelClosesTheControlMapperThenThePanelThenTheMenu()
	{
		string run = Play.Run(Play.NewData(), Cmds(openSettings, "click Canvas/Settings/Controls", "frames 1",
			"click Canvas/Settings/ControlsPanel/Remap", "press UICancel", "frames 2", "screen", "press UICancel", "frames 2", "screen"));
		Assert.Contains("[ControlMapper] Open", run);
		Assert.Contains("[ControlMapper] Close save=True", run);
		// Keeps only the output from the mapper's close onward, so the selection and panel checks
		// skip the screens printed before it.
		string mapperClosed = run.Substring(run.IndexOf("[ControlMapper] Close"));
		Assert.Contains("selected: Canvas/Settings/Controls", mapperClosed);
		Assert.DoesNotContain("ControlsPanel", mapperClosed);
		Assert.Contains("selected: Canvas/MainMenu/Settings", Play.LastScreen(run));
	}

	[Fact]
	public void ReplayIntroPlaysTheIntroThenReopensTheSettings()
	{
		string run = Play.Run(Play.NewData(), Cmds(openSettings, "click Canvas/Settings/ReplayIntro", "frames 1", "screen", "seconds 1", "screen"));
		Assert.Contains("scene: IntroVideoScene", run);
		// A second after the click, the last screen must be the main menu again, with the
		// settings' Audio tab selected.
		Assert.StartsWith("scene: MainMenu", Play.LastScreen(run));
		Assert.Contains("selected: Canvas/Settings/Audio", Play.LastScreen(run));
	}

	[Fact]
	public void SavedGraphicsSettingsApplyAtTheNextStart()
	{
		string data = Play.NewData();
		Play.Run(data, Cmds(openSettings, "click Canvas/Settings/Graphics", "frames 1", Times(2, "click Canvas/Settings/GraphicsPanel/Resolution/Previous"),
			"click Canvas/Settings/GraphicsPanel/VSync", "click Canvas/Settings/GraphicsPanel/Apply"));
		// Only one frame runs, so the saved VSync and resolution must already be applied during
		// start-up, before any menu opens.
		Play.Run(data, "frames 1");
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.Equal(1600, Screen.width);
	}

	[Fact]
	public void StepsStopAtTheEndsOfTheResolutionAndQualityLists()
	{
		const string g = "click Canvas/Settings/GraphicsPanel/";
		string run = Play.Run(Play.NewData(), Cmds(openSettings, "click Canvas/Settings/Graphics", "frames 1", Times(6, g + "Resolution/Previous"),
			"screen", Times(6, g + "Resolution/Next"), g + "Quality/Next", "screen", Times(7, g + "Quality/Previous"), "screen"));
		Assert.DoesNotContain("IndexOutOfRange", run);
		// The last three slices are the three screens: after six resolution Previous clicks, after
		// six Next clicks plus one quality Next, and after seven quality Previous clicks. Each is
		// checked for the first or last entry of its list.
		string[] s = run.Split("scene: ");
		Assert.Contains("GraphicsPanel/Resolution: 1280 x 720", s[s.Length - 3]);
		Assert.Contains("GraphicsPanel/Resolution: 1920 x 1080", s[s.Length - 2]);
		Assert.Contains("GraphicsPanel/Quality: Fantastic", s[s.Length - 2]);
		Assert.Equal(1920, Screen.width);
		Assert.Contains("GraphicsPanel/Quality: Fastest", s[s.Length - 1]);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void AMissingSaveFileIsWrittenThenRead()
	{
		string data = Play.NewData(), save = Path.Combine(data, "..", "SaveData.kgs");
		// The first run writes the save, and deleting it leaves the second run to start with no
		// file.
		Play.Run(data, "seconds 3");
		File.Delete(save);
		string run = Play.Run(data, "frames 1");
		Assert.True(File.Exists(save));
		Assert.DoesNotContain("Exception", run);
		Assert.NotNull(SaveDataManager.i.save.settings);
	}

	/// <summary>
	/// A StringBuilder on its own, inside a generic list and inside an array, so the rejection is
	/// checked at the top level and within containers.
	/// </summary>
	public static TheoryData<object> Foreign => new TheoryData<object> { new StringBuilder("x"), new List<StringBuilder>(), new StringBuilder[1] };

	[Theory]
	[MemberData(nameof(Foreign))]
	public void ASaveHoldingATypeOutsideTheBindersWhitelistFailsToLoad(object foreign)
	{
		string data = Play.NewData();
		// Writes the foreign value as the whole save file before the game starts, so the game's
		// first load reads it.
		using (var f = File.Create(Path.Combine(data, "..", "SaveData.kgs"))) new BinaryFormatter().Serialize(f, foreign);
		string run = Play.Run(data, "frames 1");
		Assert.Contains("Error: SerializationException: Unexpected type in save data: System.", run);
		Assert.Contains("[SaveDataManager.Start]", run);
	}

	[Fact]
	public void InGameSettingsOpenFromPauseSaveAndReplayIntroUnpausesIntoTheMainMenusSettings()
	{
		string data = Play.NewData();
		// Pauses quick play, turns mouse aim on in the in-game settings, cancels back to the pause
		// menu, then reopens the settings and replays the intro.
		string run = Play.Run(data, "seconds 3", "click Canvas/MainMenu/QuickPlay", "seconds 4", "call PlayerManager PlayerManager.PauseGame true",
			"frames 2", "click Canvas/PauseMenu/Settings", "frames 2", "call Canvas/Settings IGSettingsMenu.MouseControl true", "press UICancel",
			"frames 2", "screen", "click Canvas/PauseMenu/Settings", "frames 2", "click Canvas/Settings/ReplayIntro", "seconds 1", "screen");
		Assert.Contains("selected: Canvas/PauseMenu/Settings", run);
		// Reads the file itself, so the toggle must have been written to disk, not only held in
		// memory.
		Assert.True(SaveLoad.Load(Path.Combine(data, "..", "SaveData.kgs")).settings.mouseAim);
		Assert.StartsWith("scene: MainMenu", Play.LastScreen(run));
		Assert.DoesNotContain("Loading...", Play.LastScreen(run));
		Assert.Contains("selected: Canvas/Settings/Audio", Play.LastScreen(run));
	}

	[Fact]
	public void SettingsInTheMenuAndInGameShowTheSavedBrake()
	{
		string data = Play.NewData();
		// Turns Brake on in the main menu's settings, then starts quick play and opens the in-game
		// settings from pause to see the same toggle.
		string run = Play.Run(data, Cmds(openSettings, "click Canvas/Settings/Gameplay", "click Canvas/Settings/GameplayPanel/Brake", "press UICancel",
			"frames 2", "press UICancel", "frames 2", "click Canvas/MainMenu/QuickPlay", "seconds 4", "call PlayerManager PlayerManager.PauseGame true",
			"frames 2", "click Canvas/PauseMenu/Settings", "frames 2", "click Canvas/Settings/Gameplay", "frames 1", "screen"));
		Assert.True(SaveLoad.Load(Path.Combine(data, "..", "SaveData.kgs")).settings.setThrottle);
		Assert.Contains("Canvas/Settings/GameplayPanel/Brake: toggle on", Play.LastScreen(run));
		// A third run on the same folder checks that the main menu still shows the toggle after a
		// restart.
		run = Play.Run(data, Cmds(openSettings, "click Canvas/Settings/Gameplay", "frames 1", "screen"));
		Assert.Contains("Canvas/Settings/GameplayPanel/Brake: toggle on", Play.LastScreen(run));
	}
}
