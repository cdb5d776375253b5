/*
 * Leaderboard menu with three sources. The global and friends views request scores from Steam
 * through SteamTest, and while the view is not local, Update copies the results into the name and
 * score text rows every frame. The local view fills the same rows once from stored high scores.
 * isLocal is the switch that stops Update from overwriting the local rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Facepunch.Steamworks;
 using Rewired;

public class LeaderboardMenu : Menu
{
    public GameObject LeaderboardButton;   
    public GameObject [] thingsToReEnable;
    public Text [] names;    
    public Text[] scores;

    Leaderboard.RequestType type;
    bool isLocal;
    Player p;
    public Menu mainMenu;

    // Start is called before the first frame update
    
    public void Awake(){
        base.Awake();
    }
    
    public void Start()
    {
        p = ReInput.players.GetPlayer(0);
    }

    public void GetGlobalLeaderboard()
    {
        // Steam is started on demand if no client exists yet, before scores are requested.
        if (!SteamTest.Instance.hasClient()){
            SteamTest.Instance.InitSteam();
        }
        isLocal = false;
        // Global scores are requested around the user's own position.
        type = Leaderboard.RequestType.GlobalAroundUser;
        SteamTest.Instance.GetScores(type);
    }

    public void GetFriendsLeaderboard()
    {

        if (!SteamTest.Instance.hasClient()){
            SteamTest.Instance.InitSteam();
        }
        isLocal = false;
        type = Leaderboard.RequestType.Friends;     
        SteamTest.Instance.GetScores(type);     
    }
    public void GetLocalLeaderboard()
    {
        isLocal =true;
        List<Scores> scoreList = new List<Scores>();
        scoreList = SteamTest.Instance.GetHighscore();
        int i;
        // Rows are numbered from 1. For example, three stored scores with a leaderboardLength of
        // 10 fill rows 0 to 2 as "1.   name" and so on, and the second loop clears rows 3 to 9.
        // Both text arrays must hold at least leaderboardLength entries.
        for(i = 0; i < scoreList.Count; i++){
            names[i].text = (i + 1) +".   "+ scoreList[i].name;            
            scores[i].text = scoreList[i].score.ToString();
        }
        for(; i < SteamTest.Instance.leaderboardLength; i++){
            names[i].text = "";            
            scores[i].text = "";
        }
    }

    public override void Update()
    {
        if(!isLocal){
                SteamTest.Instance.RefreshLeaderboard(names, scores);
        }       

        base.Update();
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Open") && (p.GetButtonDown("UICancel")))
        {
            ExitButton();
        }
    }

    public void ExitButton()
    {
        // Puts back the objects listed in thingsToReEnable before returning to the main menu, with
        // selection on the leaderboard button.
        foreach(var go in thingsToReEnable)
        {
            go.SetActive(true);            
        }

        EventSystem.current.SetSelectedGameObject(LeaderboardButton);
        MenuManager.Instance.ShowMenu(mainMenu);
    }

}
