using System;
using System.IO;
using System.Linq;
using Xunit;

public class EnemyTests
{
	static string SavePath(string data) { return Path.Combine(data, "..", "SaveData.kgs"); }

	/// <summary>A first run writes the save; edit changes it as earlier play would have.</summary>
	static string NewSave(Action<SaveData> edit = null)
	{
		string data = Play.NewData();
		Play.Run(data, "seconds 3");
		if (edit != null) { SaveData s = SaveLoad.Load(SavePath(data)); edit(s); SaveLoad.Save(SavePath(data), s); }
		return data;
	}

	/// <summary>Boots, starts level n through its briefing (0 quick play), then runs the commands (separated by ';').</summary>
	static string Level(string data, int n, string commands)
	{
		string start = n == 0 ? "call Canvas/MainMenu MainMenu.PlayButton; seconds 2"
			: "call ObjectiveManager ObjectiveManager.SetActiveIndex " + n + "; call Canvas/LevelSelect LevelSelectMenu.PlayButton; seconds 1; "
			+ "click Canvas/Dialogue/Skip; frames 2; click Canvas/ObjectivePreGame/Start";
		return Play.Run(data, ("seconds 3; " + start + "; " + commands).Split("; "));
	}

	[Fact]
	public void Explore()
	{
		string cmds = Environment.GetEnvironmentVariable("EXPLORE9");
		if (cmds == null) return;
		string data = NewSave(s => { for (int i = 0; i < 15; i++) s.unlocks.isModifierUnlocked[i] = true; foreach (var p in s.unlocks.isPilotUnlocked) p.isUnlocked = true; });
		int n = int.Parse(Environment.GetEnvironmentVariable("EXPLORE9_LEVEL") ?? "-1");
		string run = n < 0 ? Play.Run(data, cmds.Split("; ")) : Level(data, n, cmds);
		File.WriteAllText("/tmp/explore9.txt", run);
	}
}
