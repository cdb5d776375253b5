using System;
using System.IO;

/// <summary>Runs player/ in the test process: a fresh data folder, typed commands, and what it printed.</summary>
static class Play
{
	public static string NewData()
	{
		string d = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Data");
		Directory.CreateDirectory(d);
		return d;
	}

	public static string Run(string data, params string[] commands) { return Run(data, null, commands); }

	/// <summary>A fresh data folder after a first run wrote the save; edit changes the save as earlier play would have.</summary>
	public static string NewSave(Action<SaveData> edit = null)
	{
		string data = NewData(), file = Path.Combine(data, "..", "SaveData.kgs");
		Run(data, "seconds 3");
		if (edit != null) { SaveData s = SaveLoad.Load(file); edit(s); SaveLoad.Save(file, s); }
		return data;
	}

	/// <summary>Starts the game on data, runs before (after the engine is up), then the commands.</summary>
	public static string Run(string data, Action before, params string[] commands)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try
		{
			SaveLoad.currentFilePath = Path.Combine(data, "..", "SaveData.kgs");
			GameController.Reset(); // a new process starts with fresh statics
			Program.Start(data, 0);
			if (before != null) before();
			foreach (string c in commands)
				if (!Program.Command(c)) break;
		}
		finally { Console.SetOut(old); }
		return w.ToString();
	}

	/// <summary>The part of the output after the last "scene:" line, i.e. the last screen shown.</summary>
	public static string LastScreen(string output) { return output.Substring(output.LastIndexOf("scene:")); }
}
