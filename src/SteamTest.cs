using System.Collections.Generic;
using Facepunch.Steamworks;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the display of leaderboards and submission of personal scores to steamworks for this game.
/// </summary>
public class SteamTest : MonoBehaviour {

  #region Fields
  /// <summary>The primary instance of this class, accessible from other code via static reference.</summary>
  public static SteamTest Instance;

  /// <summary>A reference to SteamWorks C# code</summary>
  public static Client SteamClient;

  /// <summary>A Steamworks Leaderboard</summary>
  [HideInInspector] public Leaderboard leaderBoard;

  /// <summary>How long to make leaderboard.</summary>
  public int leaderboardLength = 10;

  #endregion

  #region Methods
  private void Awake() {
    Instance = this;
    DontDestroyOnLoad(gameObject);
  }

  /// <summary>
  /// Creates the steam client and, if it is valid, the highscore leaderboard.
  /// </summary>
  public void InitSteam() {
    Config.ForUnity(Application.platform.ToString());
    SteamClient = new Client(432790);

    //If steam fails, make client null and stop.
    if (!SteamClient.IsValid) {
      SteamClient.Dispose();
      SteamClient = null;
      return;
    }

    //If steam works, make a leaderboard.
    leaderBoard = SteamClient.GetLeaderboard("Highscore", Client.LeaderboardSortMethod.Descending, Client.LeaderboardDisplayType.Numeric);
  }

  private void Start() {
    InitSteam();
  }

  /// <summary>
  /// Submits a players score to the leaderboard on Steam.
  /// </summary>
  /// <param name="score"></param>
  public void AddScoreToLeaderboard(int score) {
    if (!Instance.hasClient()) {
      Instance.InitSteam();
    }

    //Only submit if steam functions exist.
    if (SteamClient != null) {
      if (leaderBoard != null) {
        leaderBoard.AddScore(true, score, null);
      }
      SaveLocalHighScore(SteamClient.Username, score);
    }
  }

  /// <summary>
  /// Gets all scores from the leaderboard. Requires call to RefreshLeadeboard to display results on UI.
  /// </summary>
  /// <param name="requestType"></param>
  public void GetScores(Leaderboard.RequestType requestType) {
    if (SteamClient != null && leaderBoard != null)
      leaderBoard.FetchScores(requestType, 0, leaderboardLength - 1);
  }

  /// <summary>
  /// Refreshes this leaderboard based on arrays of text passed in.
  /// </summary>
  /// <param name="names"></param>
  /// <param name="scores"></param>
  public void RefreshLeaderboard(Text[] names, Text[] scores) {
    if (SteamClient != null) {
      int i = 0;
      //Get the info if the leaderboard exists.
      if (leaderBoard != null) {
        if (leaderBoard.IsQuerying) {
          //If query is on, display loading.
          for (; i < leaderboardLength; i++) {
            names[i].text = "Loading...";
            scores[i].text = "Loading...";
          }
        } else if (leaderBoard.Results != null) {
          //Write scores.
          for (i = 0; i < leaderBoard.Results.Length; i++) {
            names[i].text = leaderBoard.Results[i].GlobalRank.ToString() + ".   " + leaderBoard.Results[i].Name;
            scores[i].text = leaderBoard.Results[i].Score.ToString();
          }
        } else
          Debug.Log("No Leaderboard results");
      } else {
        Debug.Log("No Leaderboard");
      }
      //Wipe any other scores and names.
      for (; i < leaderboardLength; i++) {
        names[i].text = string.Empty;
        scores[i].text = string.Empty;
      }
    } else
      Debug.Log("SteamClient Failed. Make sure appropriate files are in root, and steam is running and signed in.");
  }

  /// <summary>
  /// Returns whether steam is running in the background and usable.
  /// </summary>
  /// <returns></returns>
  public bool hasClient() {
    return (SteamClient != null);
  }

  /// <summary>
  /// Ran every frame, used to update steam client api.
  /// </summary>
  private void Update() {
    if (SteamClient != null)
      SteamClient.Update();
  }

  /// <summary>
  ///  Saves a local highscore that is checked against/defaults to if steam fails.
  /// </summary>
  /// <param name="name"></param>
  /// <param name="score"></param>
  public void SaveLocalHighScore(string name, int score) {
    List<Scores> hsList = new List<Scores>();
    int i = 1;
    for (; i <= leaderboardLength && PlayerPrefs.HasKey("HighScore" + i + "score"); i++) {
      Scores savedEntry = new Scores();
      savedEntry.score = PlayerPrefs.GetInt("HighScore" + i + "score");
      savedEntry.name = PlayerPrefs.GetString("HighScore" + i + "name");
      hsList.Add(savedEntry);
    }
    if (hsList.Count == 0) {
      Scores newEntry = new Scores();
      newEntry.name = name;
      newEntry.score = score;
      hsList.Add(newEntry);
    } else {
      i = 1;
      for (; i <= hsList.Count && i <= leaderboardLength; i++) {
        if (score > hsList[i - 1].score) {
          Scores newEntry = new Scores();
          newEntry.name = name;
          newEntry.score = score;
          hsList.Insert(i - 1, newEntry);
          break;
        } else if (i == hsList.Count && i < leaderboardLength) {
          Scores newEntry = new Scores();
          newEntry.name = name;
          newEntry.score = score;
          hsList.Add(newEntry);
          break;
        }
      }
    }
    i = 1;
    for (; i <= leaderboardLength && i <= hsList.Count; i++) {
      PlayerPrefs.SetString("HighScore" + i + "name", hsList[i - 1].name);
      PlayerPrefs.SetInt("HighScore" + i + "score", hsList[i - 1].score);
    }
  }

  /// <summary>
  /// Returns a list of highscores to be checked against when steam doesn't work, or to display scores locally.
  /// </summary>
  /// <returns></returns>
  public List<Scores> GetHighscore() {
    List<Scores> hsList = new List<Scores>();
    for (int i = 1; i <= leaderboardLength && PlayerPrefs.HasKey("HighScore" + i + "score"); i++) {
      Scores savedEntry = new Scores();
      savedEntry.score = PlayerPrefs.GetInt("HighScore" + i + "score");
      savedEntry.name = PlayerPrefs.GetString("HighScore" + i + "name");
      hsList.Add(savedEntry);
    }
    return hsList;
  }
  #endregion
}

/// <summary>
/// Helper Class to store scores and names.
/// </summary>
public class Scores {
  #region Fields
  /// <summary>The score this saves.</summary>
  public int score;
  /// <summary>The name this score is associated with.</summary>
  public string name;
  #endregion
}
