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

	static float Fill(string screen, string path) { return float.Parse(Shown(screen, path).Substring(5), CultureInfo.InvariantCulture); }

	/// <summary>The world positions `tree` printed for objects named name, in order.</summary>
	static Vector3[] Positions(string run, string name)
	{
		return Regex.Matches(run, "^" + Regex.Escape(name) + @" \[.*\] \((.*), (.*), (.*)\)$", RegexOptions.Multiline).Select(m =>
			new Vector3(P(m.Groups[1].Value), P(m.Groups[2].Value), P(m.Groups[3].Value))).ToArray();
	}

	static float P(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static string SavePath(string data) { return Path.Combine(data, "..", "SaveData.kgs"); }

	[Fact]
	public void CampaignLevelTypesItsBriefingPagesAndSkipsToThePreGameWhoseStartRunsTheTimer()
	{
		string[] s = Screens(Run(Play.NewData(), null, Level1 + "; screen; seconds 1; screen; click Canvas/Dialogue/Next; seconds 1; screen; "
			+ "click Canvas/Dialogue/Previous; seconds 1; screen; click Canvas/Dialogue/Skip; frames 2; screen; "
			+ "click Canvas/ObjectivePreGame/Start; seconds 2; screen"));
		Assert.Equal("Le", Shown(s[0], "Canvas/Dialogue/Text"));
		Assert.Equal("sprite ROB", Shown(s[0], "Canvas/Dialogue/Pilot"));
		Assert.Equal("Level 1 briefing.", Shown(s[1], "Canvas/Dialogue/Text"));
		Assert.Equal("Meet the objective before the time runs out.", Shown(s[2], "Canvas/Dialogue/Text"));
		Assert.Equal("Level 1 briefing.", Shown(s[3], "Canvas/Dialogue/Text"));
		Assert.Null(Shown(s[4], "Canvas/Dialogue/Text"));
		Assert.Equal("1", Shown(s[4], "Canvas/ObjectivePreGame/MissionNumber"));
		Assert.Equal("Time Limit: 120", Shown(s[4], "Canvas/ObjectivePreGame/TimeLimit"));
		Assert.Null(Shown(s[4], "Canvas/HUD/Timer"));
		Assert.StartsWith("0:01.", Shown(s[5], "Canvas/HUD/Timer"));
	}

	[Fact]
	public void QuickPlaySpawnsThePlayerRunsTimerScoreAndComboAndRespawnsAfterADeath()
	{
		string run = Run(Play.NewData(), (o, _) => Fragile(o, 0, 2), QuickPlay + "; press Decellerate 1200; screen; " + Watch(18));
		string[] s = Screens(run);
		Assert.Null(Shown(s[0], "Canvas/Dialogue/Text"));
		Assert.Equal("000000", Shown(s[0], "Canvas/HUD/Score"));
		Assert.Equal("1x", Shown(s[0], "Canvas/HUD/Combo"));
		Assert.Equal("sprite ROB", Shown(s[0], "Canvas/HUD/PilotFace"));
		Assert.StartsWith("0:01.", Shown(s[0], "Canvas/HUD/Timer"));
		Assert.StartsWith("0:19.", Shown(s[18], "Canvas/HUD/Timer"));
		int kill = Array.FindIndex(s, x => Shown(x, "Canvas/HUD/Score") == "000200");
		Assert.True(kill > 0, run);
		Assert.Equal("2x", Shown(s[kill], "Canvas/HUD/Combo"));
		int dead = Array.FindIndex(s, x => Shown(x, "Canvas/HUD/Health") == "fill 0");
		Assert.True(dead > 0);
		Assert.Equal("fill 0", Shown(s[dead + 4], "Canvas/HUD/Health"));
		Assert.Equal("fill 0.8", Shown(s[dead + 6], "Canvas/HUD/Health"));
		Assert.DoesNotContain("Out Of Lives", run);
	}
}
