// Stand-in for Facepunch.Steamworks (the legacy 0.x client API): a Steam client that is always
// valid for one local user, and leaderboards kept on this machine in a text file per board
// (Application.dataPath/steam_leaderboard_<name>.txt, one "score<TAB>name" line per user), so they
// survive runs. A fetch is answered at the client's second Update() after it, as Steam answers
// later, so the query runs for a frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facepunch.Steamworks
{
	public static class Config
	{
		/// <summary>Chooses the platform's native library in the real package; nothing to load here.</summary>
		public static void ForUnity(string platform) { }
	}

	public class Client : IDisposable
	{
		public enum LeaderboardSortMethod { Ascending, Descending }
		public enum LeaderboardDisplayType { Numeric }

		readonly List<Leaderboard> boards = new List<Leaderboard>();

		public Client(uint appId) { IsValid = true; }

		public bool IsValid { get; private set; }

		/// <summary>The local user's persona name: fixed, so runs are the same on every machine.</summary>
		public string Username { get { return "Player"; } }

		public Leaderboard GetLeaderboard(string name, LeaderboardSortMethod sortMethod, LeaderboardDisplayType displayType)
		{
			var lb = new Leaderboard(this, name, sortMethod);
			boards.Add(lb);
			return lb;
		}

		/// <summary>Answers the leaderboard queries made since the last Update.</summary>
		public void Update()
		{
			foreach (var lb in boards) lb.Answer();
		}

		public void Dispose()
		{
			IsValid = false;
			boards.Clear();
		}
	}

	public class Leaderboard
	{
		public enum RequestType { Global, GlobalAroundUser, Friends }

		public class Entry
		{
			public int GlobalRank;
			public string Name;
			public int Score;
		}

		readonly Client client;
		readonly string name;
		readonly Client.LeaderboardSortMethod sort;
		RequestType pendingType;
		int pendingStart, pendingEnd, wait;

		internal Leaderboard(Client client, string name, Client.LeaderboardSortMethod sort)
		{
			this.client = client;
			this.name = name;
			this.sort = sort;
		}

		public bool IsQuerying { get; private set; }

		public Entry[] Results { get; private set; }

		string FilePath { get { return (Application.dataPath ?? ".") + "/steam_leaderboard_" + name + ".txt"; } }

		bool Better(int a, int b) { return sort == Client.LeaderboardSortMethod.Descending ? a > b : a < b; }

		// The whole board, best first (ties keep their order in the file), ranks 1-based.
		List<Entry> Load()
		{
			var list = new List<Entry>();
			if (File.Exists(FilePath))
				foreach (var line in File.ReadAllLines(FilePath))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0 && int.TryParse(line.Substring(0, tab), out int score))
						list.Add(new Entry { Score = score, Name = line.Substring(tab + 1) });
				}
			list = (sort == Client.LeaderboardSortMethod.Descending ? list.OrderByDescending(e => e.Score) : list.OrderBy(e => e.Score)).ToList();
			for (int i = 0; i < list.Count; i++) list[i].GlobalRank = i + 1;
			return list;
		}

		/// <summary>Keeps one entry per user: the new score replaces the user's old one, only if it is
		/// better when onlyIfBeatsOldScore. subScores are not kept.</summary>
		public bool AddScore(bool onlyIfBeatsOldScore, int score, params int[] subScores)
		{
			if (!client.IsValid) return false;
			var list = Load();
			var mine = list.Find(e => e.Name == client.Username);
			if (mine == null) list.Add(mine = new Entry { Name = client.Username, Score = score });
			else if (!onlyIfBeatsOldScore || Better(score, mine.Score)) mine.Score = score;
			else return false;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllLines(FilePath, list.Select(e => e.Score + "\t" + e.Name));
			return true;
		}

		/// <summary>Global: ranks start..end (1-based, inclusive). GlobalAroundUser: start..end are
		/// offsets from the user's entry, the window moved to stay inside the board (none if the user
		/// has no entry). Friends: the user alone here. Results come at the client's second Update().</summary>
		public bool FetchScores(RequestType type, int start, int end)
		{
			if (!client.IsValid) return false;
			pendingType = type;
			pendingStart = start;
			pendingEnd = end;
			wait = 2;
			IsQuerying = true;
			return true;
		}

		internal void Answer()
		{
			if (!IsQuerying || --wait > 0) return;
			IsQuerying = false;
			var list = Load();
			int me = list.FindIndex(e => e.Name == client.Username);
			int from, count;
			switch (pendingType)
			{
				case RequestType.Friends:
					Results = me < 0 ? new Entry[0] : new[] { list[me] };
					return;
				case RequestType.GlobalAroundUser:
					if (me < 0) { Results = new Entry[0]; return; }
					count = pendingEnd - pendingStart + 1;
					from = Math.Max(0, Math.Min(me + pendingStart, list.Count - count));
					break;
				default:
					from = Math.Max(1, pendingStart) - 1;
					count = pendingEnd - from;
					break;
			}
			Results = list.Skip(from).Take(Math.Max(0, count)).ToArray();
		}
	}
}
