/*
 * Drives the game through Play's text runs and checks the boot path. A first run on fresh data
 * writes the save, sets isPlayed and goes Boot, intro, main menu. Later runs on the same data go
 * straight to the menu. Screens are cut out of a run's output on "scene: ", and PlayerPrefs are
 * read back after the run.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void FirstRunSavesAndPlaysIntroThroughLoadingScreenThenSecondRunGoesToMainMenu()
	{
		string data = Play.NewData();
		string first = Play.Run(data, "frames 121", "screen", "frames 1", "screen", "frames 12", "screen");
		Assert.Contains("Creating Planes Now", first);
		Assert.True(File.Exists(Path.Combine(data, "..", "SaveData.kgs")));
		Assert.Equal(1, PlayerPrefs.GetInt("isPlayed"));
		// Element 0 is the output before the first screen, so screens[1] is the first screen
		// printed.
		string[] screens = first.Split("scene: ");
		Assert.StartsWith("Boot", screens[1]);
		Assert.Contains("LoadingScreenImage/Text: Loading...", screens[1]);
		Assert.StartsWith("IntroVideoScene", screens[2]);
		Assert.StartsWith("MainMenu", screens[3]);
		Assert.DoesNotContain("Loading...", screens[3]);

		string second = Play.Run(data, "frames 122", "screen");
		Assert.DoesNotContain("Creating Planes Now", second);
		// LastScreen keeps the seven-character "scene: " prefix, which Substring(7) drops.
		Assert.StartsWith("MainMenu", Play.LastScreen(second).Substring(7));
	}

	[Fact]
	public void IntroSkipsToMainMenuOnSubmit()
	{
		string data = Play.NewData();
		string run = Play.Run(data, "frames 122", "screen", "press UISubmit", "frames 12", "screen");
		Assert.Contains("scene: IntroVideoScene", run);
		Assert.StartsWith("scene: MainMenu", Play.LastScreen(run));
	}

	[Fact]
	public void MainMenuCyclesPilotsAndOwnedPlanesAndSavesTheChoice()
	{
		string data = Play.NewData();
		// The first run plays the intro and saves, so the next run on this data boots to the main
		// menu.
		Play.Run(data, "seconds 3");
		string run = Play.Run(data, "seconds 3", "screen", "call PlaneCollection PlaneCollection.UpgradePlane 3",
			"press NextItem", "frames 3", "press PrevItem1", "frames 3", "screen");
		// before holds every screen but the last and after only the last, so the asserts compare
		// the menu around the cycling.
		string before = run.Substring(0, run.LastIndexOf("scene:")), after = Play.LastScreen(run);
		Assert.Contains("Loadout/PilotName: sprite ROB", before);
		Assert.Contains("Loadout/PilotName: sprite SIL", after);
		Assert.DoesNotContain("Loadout/PlaneName: sprite COMRAD", before);
		Assert.Contains("Loadout/PlaneName: sprite COMRAD", after);
		Assert.Contains("Loadout/Speed/Value: 42", after);

		string next = Play.Run(data, "seconds 3", "screen");
		Assert.Contains("Loadout/PilotName: sprite SIL", next);
		Assert.Contains("Loadout/PlaneName: sprite COMRAD", next);
	}

	[Fact]
	public void CancelOnMainMenuOpensQuitDialogue()
	{
		string data = Play.NewData();
		string run = Play.Run(data, "seconds 3", "press UICancel", "frames 2", "screen");
		Assert.Contains("QuitDialogue/Text: Quit the game?", run);
		Assert.Contains("selected: Canvas/MainMenu/QuitDialogue/No", run);
	}

	[Theory]
	[InlineData(1, "Canvas/Settings")]
	[InlineData(2, "Canvas/LevelSelect")]
	[InlineData(3, "Canvas/CustomGames")]
	public void ReplayIntroOpensItsMenu(int replayIntro, string menu)
	{
		string data = Play.NewData();
		Play.Run(data, "seconds 3");
		// This overload runs the action before the commands, so the preference is set ahead of
		// boot and must read 0 once the run ends.
		string run = Play.Run(data, () => PlayerPrefs.SetInt("ReplayIntro", replayIntro), "seconds 3", "screen");
		Assert.Contains("selected: " + menu + "/", Play.LastScreen(run));
		Assert.Equal(0, PlayerPrefs.GetInt("ReplayIntro"));
	}
}
