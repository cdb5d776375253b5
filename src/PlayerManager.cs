/*
 * Runs a level's player side as a scene singleton. Awake builds two fields of random target points
 * and seeds the level timer from the active objective's Conditions. Start sizes the per-player
 * arrays, and the first CountDown call spawns players and allies. Each frame it advances timers
 * and reports progress to ObjectiveManager, while AddScore, AddAllyScore and AddCoins feed kills,
 * combo and coins into the objective. Respawn spends lives and either respawns after a cooldown or
 * ends the level through GameOver, which clears enemies, saves pilots and shows a result menu.
 * GameController's static pause and game-over flags stop the timers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
    #region singleton

    /// <summary>
    /// Assigned in Awake with no check for an existing one, so the PlayerManager that awoke last is
    /// the one that other scripts reach.
    /// </summary>
    private static PlayerManager instance;

    public static PlayerManager Instance
    {
        get { return instance; }
    }

    #endregion

    /// <summary>
    /// Sets the length of every per-player array when Start runs, and StartWander loops over this
    /// many players.
    /// </summary>
    public int numPlayers;
    /// <summary>
    /// Starting lives per player. Start overwrites it from the objective's PilotComponent unless
    /// that component holds -1.
    /// </summary>
    public int numLives;

    public GameObject playerPrefab;
    [HideInInspector]
    public GameObject[] players;
    [HideInInspector]
    public int[] playerLives;
    [HideInInspector]
    public float[] playerScores;
    /// <summary>
    /// Gets a new length of one slot per ally in StartGame when the objective has allies.
    /// AddAllyScore only ever adds to element 0.
    /// </summary>
    public float[] allyScore;
    public int blueprintsCollected = 0;
    [HideInInspector]
    public Characters[] character;
    [HideInInspector]
    public Exp[] pilotsExp;
    [HideInInspector]
    public int[] startingExp;

    [HideInInspector]
    public List<GameObject> targets;
    [HideInInspector]
    public List<GameObject> stationaryTargets;
    [HideInInspector]
    public List<GameObject> allies;
    /// <summary>
    /// Number of points each of the two target fields gets in Awake.
    /// </summary>
    public int numTargets;
    /// <summary>
    /// Radius scale for the random target positions made in CreateField and CreateStationaryField.
    /// </summary>
    public float fieldWidth = 150;

    public Canvas canvas;

    public MenuManager menuManager;
    public PauseMenu pauseScreen;
    public HeadsUpDisplayMenu hud;
    public DialogueController  gameOver;
    public Menu simCompleted;
    public Menu simFailed;
    public StartedMenuy simStarted;
    public GameObject special;

    /// <summary>
    /// Its meaning depends on the score type. It counts up from 0 for TOTAL_TIME, counts down from
    /// the objective's limit for TIME_REMAINING, and otherwise counts up as shown elapsed time.
    /// </summary>
    public float levelTime;
    public float spawnCooldown = 5;


    public GameObject ally;
    public CheckpointArray checkpoints;
    public bool gameStarted;

    public Text timer;
    Rewired.Player p;
    public GameObject[] specialVideos;

    public bool startCamera;
    public GameObject cam;
    public int specialVideoTime;
    /// <summary>
    /// Elapsed time that is only advanced when the objective has a TIME_OUT game-over condition. It
    /// is compared against that limit separately from levelTime.
    /// </summary>
    float levelTotalTimer = 0;
    [HideInInspector]
    public bool tagTeamActive;
    [HideInInspector]
    public int numTimesRespawned;
    public bool enemyKilled;

    public GameObject[] allyPrefab;
    /// <summary>
    /// Running counter used to name spawned allies. It starts at 20 and grows by one per ally
    /// spawned.
    /// </summary>
    public int allyCount = 20;
    public int wingmanCount;
    public int superCloneCount;
    public int kills=0;
    /// <summary>
    /// Starts at 1. Each AddScore call raises it before it multiplies the score.
    /// </summary>
    public int combo=1;
    public GameObject playerPoint;

    void Awake()
    {
        instance = this;
        numTimesRespawned = 0;
        tagTeamActive = false;
        Time.timeScale = 1;

        CreateField();
        CreateStationaryField();
        // Picks the timer's starting value by score type. TOTAL_TIME counts up from zero.
        // TIME_REMAINING and any type with a TIME_OUT condition load the objective's limit.
        // Objectives without Conditions keep the inspector value.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>())
        {
            if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().scoreType == Conditions.ScoreType.TOTAL_TIME)
            {
                levelTime = 0;
            }
            else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().scoreType == Conditions.ScoreType.TIME_REMAINING)
            {
                levelTime = ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().levelTime;
            }
            else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameOverCondition(Conditions.GameOverConditions.TIME_OUT))
            {
                levelTime = ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().levelTime;
            }
        }
        
    }

    void Start()
    {
        // Looks up the input player at index 0. The handle is stored but not read again in this
        // class.
        p = Rewired.ReInput.players.GetPlayer(0);
        ObjectiveManager.i.GetActiveObjective().Reset();
        // A PilotComponent value of -1 means keep the inspector's numLives.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>() && ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().playerLives != -1)
        {
            numLives = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().playerLives;
        }
        // The arrays are created here, before any CountDown call, because StartGame writes into
        // every slot of them.
        players = new GameObject[numPlayers];
        playerLives = new int[numPlayers];
        playerScores = new float[numPlayers];
        pilotsExp = new Exp[numPlayers];
        startingExp = new int[numPlayers];
        character = new Characters[numPlayers];
        allies = new List<GameObject>();
        // Background music plays for every objective except index 0 when its music is set to
        // RANDOM.
        if (ObjectiveManager.i.activeObjectiveIndex != 0 || ObjectiveManager.i.GetActiveObjective().GetComponent<ObjectiveComponent>().music != MusicTypes.RANDOM)
        {
            AudioManager.PlayBGMusicByIndex((int)ObjectiveManager.i.GetActiveObjective().GetComponent<ObjectiveComponent>().music);
        }
    }

    public IEnumerator CountDown()
    {
        // The start menu is shown on every call, but the gameStarted guard below lets only the
        // first call spawn anything.
        menuManager.ShowMenu(simStarted);
        if (gameStarted)
        {
            yield break;
        }
        gameStarted = true;
        StartGame();
        // After half a second the camera is released and EnemyManager's coroutine is started by
        // name, so enemies begin after the players exist.
        yield return new WaitForSeconds(0.5f);
        startCamera = true;
        EnemyManager.Instance.StartCoroutine("CountDown");
        yield return 1;
    }

    void StartGame()
    {
        // Clears UI focus so the menu that started the run no longer holds the selection.
        EventSystem.current.SetSelectedGameObject(null);
        for (int i = 0; i < players.Length; i++)
        {
            // The player must be spawned before its Pilot is read on the next lines, because
            // character and starting experience come from the new instance.
            SpawnPlayer(i);
            playerLives[i] = numLives;
            playerScores[i] = 0;
            character[i] = players[i].GetComponent<Pilot>().pilot;
            GetStartingExp(i);
        }
        // Copies the objective's ally slots into allyPrefab and sizes allyScore to match, then
        // spawns one ally per slot.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().allySlot.Length > 0)
        {
            allyPrefab = new GameObject[ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().allySlot.Length];
            allyScore = new float[allyPrefab.Length];
            for (int i = 0; i < ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().allySlot.Length; i++)
            {
                allyPrefab[i] = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().allySlot[i];
            }
            SpawnAlly();
        }
        // Runs after players and allies exist, so the drop stats are computed with the level's
        // actors in place.
        DropManager.Instance.UpdateStats();
    }

    void GetStartingExp(int index)
    {
        // Reads the saved experience for the pilot's character. Any Characters value not listed
        // here leaves the slot at its array default of 0.
        switch (character[index])
        {
            case Characters.ANDREA:
                startingExp[index] = SaveDataManager.i.save.andrea_exp;
                break;
            case Characters.EVA:
                startingExp[index] = SaveDataManager.i.save.eva_exp;
                break;
            case Characters.HAYDE:
                startingExp[index] = SaveDataManager.i.save.hayde_exp;
                break;
            case Characters.HINA:
                 startingExp[index] = SaveDataManager.i.save.hina_exp;
                break;
            case Characters.ROB:
                startingExp[index] = SaveDataManager.i.save.rob_exp;
                break;
            case Characters.SIL:
                startingExp[index] = SaveDataManager.i.save.sil_exp;
                break;
        }
    }

    public void UseSpecial()
    {
        // With the setting on, the short in-scene video plays. The specialVideos array is indexed
        // by the Characters enum value of player 0's pilot, so its order must match that enum.
        // Otherwise the full special object is shown and the game is frozen with timeScale 0.
        if (SettingsManager.i.loadedData.skipSpecialScene)
        {
            specialVideos[(int)players[0].GetComponent<Pilot>().pilot].SetActive(true);
            StartCoroutine(SpecialCamEffect());
        }
        else
        {
            special.gameObject.SetActive(true);
            Time.timeScale = 0;
        }
    }

    public IEnumerator SpecialCamEffect()
    {
        // WaitForSeconds runs on scaled time, so this delay only passes while timeScale is above
        // zero.
        yield return new WaitForSeconds(1f);
        switch (players[0].GetComponent<Pilot>().pilot)
        {
            case Characters.ANDREA:
                cam.GetComponent<Animator>().Play("Andrea");
            break;
            case Characters.EVA:
                cam.GetComponent<Animator>().Play("Eva_Special");
            break;
            case Characters.HAYDE:
                 cam.GetComponent<Animator>().Play("Hayde_Special");
            break;
            case Characters.HINA:
                 cam.GetComponent<Animator>().Play("Hina_Special");
            break;
            case Characters.ROB:
                 cam.GetComponent<Animator>().Play("Rob_Special");
            break;
            case Characters.SIL:
                cam.GetComponent<Animator>().Play("Sil_Special");
            break;
        }
        // Schedules the hiding of the same video that UseSpecial activated, after specialVideoTime
        // seconds.
        StartCoroutine(DisableSpecial());
    }

     public IEnumerator DisableSpecial()
    {
        yield return new WaitForSeconds(specialVideoTime);
        specialVideos[(int)players[0].GetComponent<Pilot>().pilot].SetActive(false);
    }

    public void Update()
    {
        if (gameStarted)
        {
            LevelTimers();
        }
        // Shows the enemies-left counter as needed kills minus kills so far. For example, 20
        // needed with 7 kills displays 13.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameOverCondition(Conditions.GameOverConditions.KILLS))
        {
            if (!hud.enemiesLeft.gameObject.activeInHierarchy)
            {
                hud.enemiesLeft.gameObject.SetActive(true);
            }
            hud.enemiesLeft.text = (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().numKillsNeeded - kills).ToString();
        }
    }

    public void LevelTimers()
    {       
        // Timers freeze while paused or after game over. During a tutorial they also wait until
        // enemies are allowed to spawn.
        if (GameController.isPaused || GameController.isGameOver)
            return;

        if (ObjectiveManager.i.GetActiveObjective().hasTutorial && !TutorialManager.Instance.canEnemySpawn)
            return;

        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>())
        {
            // TOTAL_TIME counts up and adds each frame's time as progress. An optional TIME_OUT
            // limit is checked against levelTotalTimer, and the early return skips the shared
            // branch further down.
            if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().scoreType == Conditions.ScoreType.TOTAL_TIME)
            {
                ObjectiveManager.i.AddProgressToObjective(Time.deltaTime);
                levelTime += Time.deltaTime;
                timer.text = TimerText(levelTime);
                if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameOverCondition(Conditions.GameOverConditions.TIME_OUT))
                {
                    levelTotalTimer += Time.deltaTime;
                    if (levelTotalTimer >= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().levelTime)
                    {
                        ObjectiveManager.i.ObjectiveEarned();
                    }
                }
                return;
            }
            else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().scoreType == Conditions.ScoreType.TIME_REMAINING)
            {
                // TIME_REMAINING removes progress and counts down, and reaching zero or below
                // counts as earning the objective.
                ObjectiveManager.i.AddProgressToObjective(-Time.deltaTime);
                levelTime -= Time.deltaTime;
                if (levelTime <= 0)
                    ObjectiveManager.i.ObjectiveEarned();
                timer.text = TimerText(levelTime);
                return;
            }
            else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().scoreType == Conditions.ScoreType.HEALTH_REMAINING)
            {
                // Progress is replaced each frame by player 0's health as a percentage, so 0.75
                // health gives 75. This case then falls through to the shared timer logic below.
                ObjectiveManager.i.SetProgressToObjective(players[0].GetComponent<Plane>().HealthPercent() * 100);
            }

            // Remaining score types show elapsed time. With a TIME_OUT condition the shown value
            // is levelTotalTimer and reaching the limit earns the objective; otherwise levelTime
            // simply counts up.
            if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameOverCondition(Conditions.GameOverConditions.TIME_OUT))
            {
                levelTotalTimer += Time.deltaTime;
                if (levelTotalTimer >= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().levelTime)
                {
                    ObjectiveManager.i.ObjectiveEarned();
                }
                timer.text = TimerText(levelTotalTimer);
            }
            else
            {
                levelTime += Time.deltaTime;
                timer.text = TimerText(levelTime);
            }           
        }
    }

    public string TimerText(float time)
    {
        // Formats minutes, seconds and hundredths. For example, 125.678 gives Floor(2.09)=2, 125 %
        // 60=5 and Floor(12567.8 % 100)=67, which reads "2:05.67".
        return (string.Format("{0:0}:{1:00}.{2:00}",Mathf.Floor(time/60), Mathf.Floor(time) % 60, Mathf.Floor((time* 100) %100)));
    }

    public void AllyDestroyed()
    {
        ObjectiveManager.i.ObjectiveEarned();
    }

    public void FixedUpdate()
    {
         // Keeps this object on the camera's x and z at the play height. Spawn positions and the
         // parented wingman targets follow it.
         transform.position = new Vector3(Camera.main.transform.position.x, GameController.yValue, Camera.main.transform.position.z);
    }

    public IEnumerator Respawn(int index)
    {
        // Example with three lives: the first two deaths respawn, and the third reaches zero and
        // takes the out-of-lives path.
        playerLives[index]--;
        if (playerLives[index] <= 0)
        {
            Debug.Log("Player_" + index + "Out Of Lives");
            // checkGameOver returns true while any player still has lives. In that case this
            // player stays out and nothing ends. Only when no one has lives does the level end
            // after two seconds.
            if (!checkGameOver())
            {
                yield return new WaitForSeconds(2);
                // A DEATH game-over condition counts as success only if enemyKilled was set;
                // otherwise the level fails.
                if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameOverCondition(Conditions.GameOverConditions.DEATH) && enemyKilled)
                {
                    ObjectiveManager.i.ObjectiveEarned();
                    Debug.Log("Here");
                }
                else
                {
                    GameOver(false);
                }

            }
            yield break;
        }
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.TAG_TEAM) && ObjectiveManager.i.activeObjectiveIndex != 62)
        {
            tagTeamActive = true;
            if (ObjectiveManager.i.activeObjectiveIndex != 62)
            {
                // Each respawn moves to the next tag-team loadout, indexed by the respawn count.
                // The loadout array therefore needs an entry for every respawn that can happen.
                ObjectiveManager.i.GetActiveObjective().GetComponent<LoadoutComponent>().objectiveLoadout = ObjectiveManager.i.GetActiveObjective().GetComponent<LoadoutComponent>().tagTeamObjectiveLoadout[numTimesRespawned];
                numTimesRespawned++;
            }
            else
            {
                SaveDataManager.i.save.selectedPilot = Random.Range(0, 6);
            }
        }
        // The cooldown runs on scaled time, so it does not advance while timeScale is zero.
        yield return new WaitForSeconds(spawnCooldown);
        SpawnPlayer(index);
    }

    public void SpawnPlayer(int index)
    {
        // Spawns 50 units behind this object on z. Because FixedUpdate tracks the camera, the
        // player appears behind the current view.
        GameObject player = Instantiate(playerPrefab, new Vector3(transform.position.x, GameController.yValue, transform.position.z - 50), Quaternion.identity);
        player.name = "Player_" + index.ToString();
        player.GetComponent<Plane>().playerIndex = index;
        player.GetComponent<Plane>().manager = this;
        // The reticle is the ReticleFollow on this same object, so every player shares one
        // reticle.
        player.GetComponent<Plane>().reticle = GetComponent<ReticleFollow>();
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.RACE))
        {
            player.GetComponent<Laps>().checkPointArray = checkpoints.checkPointArray;
        }
        // The new instance replaces the slot, and the array keeps no reference to the earlier
        // player object.
        players[index] = player;
    }

    public void SpawnAlly()
    {
        for (int i = 0; i < allyPrefab.Length; i++)
        {
            // Allies always appear at a fixed world point near the origin, not relative to the
            // camera.
            GameObject e = Instantiate(allyPrefab[i], new Vector3(0, GameController.yValue, -25), Quaternion.identity);
            // The name uses the counter before it is incremented, but Initialize receives the
            // incremented value. For example, the first ally is named Ally_20 and initialized with
            // 21.
            e.name = "Ally_" + allyCount.ToString();
            allies.Add(e);
            allyCount++;
             // Indicator Set up
            e.GetComponent<Indicator>().canvas = canvas;
            e.GetComponent<Indicator>().enabled = true;

            // Health Bar
            e.GetComponent<EnemyHealthBar>().canvas = canvas;
            e.GetComponent<EnemyHealthBar>().enabled = true;

            // Wingman Set up
             e.GetComponent<WingmanAlly>().Initialize(allyCount, WingmanType.ALLY, 20f, 50f);
        }
    }
    
    public bool checkGameOver()
    {
        // True as soon as any player has lives left. A player with zero or negative lives never
        // sets it.
        bool anyPlayerAlive = false ;
        for (int i = 0; i < players.Length; i++)
        {
            if (playerLives[i] > 0)
            {
                anyPlayerAlive = true;
            }
        }
        return anyPlayerAlive;
    }

    public void PauseGame(bool val)
    {
        if (val)
        {
            // The pause flag is set immediately, which stops LevelTimers on the next frame.
            GameController.isPaused = val;
            SoundManager.Pause();
            pauseScreen.Load();
            menuManager.ShowMenu(pauseScreen);
            Time.timeScale = 0;
        }
        else
        {
            menuManager.ShowMenu(hud);
            SoundManager.UnPause();
            // timeScale is restored before UnPause starts, because its WaitForSeconds would never
            // finish on scaled time at zero.
            Time.timeScale = 1;
            StartCoroutine(UnPause());
        }
    }

    public IEnumerator UnPause()
    {
        yield return new WaitForSeconds(0.25f);       
        // The pause flag stays true for a quarter second after resuming, so the timers restart
        // slightly after the menu closes.
        GameController.isPaused = false;
    }

    public void AddScore(int pIndex, float scoreVal)
    {
        // A zero-value score still raises the combo but does not count as a kill.
        if(scoreVal!=0)
        {kills++;}
        combo++;
        hud.SetCombo(combo);
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>())
        {
            // Only player 0 feeds score-type progress. KILLS adds 1 per nonzero score and SCORE
            // adds the raw value before any combo multiplier.
            if (pIndex == 0)
            {
                if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().scoreType == Conditions.ScoreType.KILLS)
                {
                    if (scoreVal != 0)
                    {
                        ObjectiveManager.i.AddProgressToObjective(1);
                    }
                }
                else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().scoreType == Conditions.ScoreType.SCORE)
                {
                    ObjectiveManager.i.AddProgressToObjective(scoreVal);
                }
            }

            if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameOverCondition(Conditions.GameOverConditions.KILLS))
            {
                if (kills >= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().numKillsNeeded)
                {
                    ObjectiveManager.i.ObjectiveEarned();
                }                
            }
        }
        if (GameController.isHardcore)
        {
            // Hardcore ignores the combo and scores five times the value. Otherwise the combo,
            // already raised above, multiplies it: a first hit of 100 raises combo from 1 to 2 and
            // adds 200.
            playerScores[pIndex] += 5 * scoreVal;
        }
        else
        {
            playerScores[pIndex] += scoreVal * combo;
        }
        // Shown zero-padded to six digits, so 200 reads "000200".
        hud.scoreText.text = playerScores[pIndex].ToString("000000");
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameOverCondition(Conditions.GameOverConditions.SCORE_COMPETITION))
        {
            // In a score competition, the numKillsNeeded field is used as the score threshold.
            if (playerScores[pIndex] >= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().numKillsNeeded)
            {
                ObjectiveManager.i.ObjectiveEarned();
            }                
        }
    }

    public void AddAllyScore(int pIndex, float scoreVal)
    {
        // Ally kills go to the first ally slot whatever pIndex is, and they count toward the
        // shared kills total without touching combo.
        allyScore[0] += scoreVal;
        kills++;
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameOverCondition(Conditions.GameOverConditions.KILLS))
        {
            if (kills >= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().numKillsNeeded)
            {
                Debug.Log("Here1");
                ObjectiveManager.i.ObjectiveEarned();
            }
        }
    }

    public void AddCoins(int coins, bool isSilver)
    {
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>())
        {
            if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().scoreType == Conditions.ScoreType.COLLECTABLES)
            {
                // The raw coin count is used as progress whether the coins are silver or gold.
                ObjectiveManager.i.AddProgressToObjective(coins); 
            }
        }
        if (isSilver)
        {
            // Silver coins are worth five each to the currency manager, so 3 silver coins add 15.
            CurrencyManager.i.AddSilverCoins(coins * 5);
        }
        else
        {
            CurrencyManager.i.AddGoldCoins(coins);
        }
    }

    public void GameOver(bool success)
    {
        // Reached through the static Instance, which is this object when only one manager exists.
        foreach(GameObject g in Instance.hud.InGamePopups)
        {
            g.SetActive(false);
        }

        // If player 0's special is running, the camera plays the per-pilot state ending in " 0"
        // for that pilot.
        if(players[0]!=null&&players[0].GetComponent<Plane>().isSpecialActive)
        {
            switch (players[0].GetComponent<Pilot>().pilot)
            {
                case Characters.ANDREA:
                    cam.GetComponent<Animator>().Play("Andrea 0");
                break;
                case Characters.EVA:
                    cam.GetComponent<Animator>().Play("Eva_Special 0");
                break;
                case Characters.HAYDE:
                    cam.GetComponent<Animator>().Play("Hayde_Special 0");
                break;
                case Characters.HINA:
                    cam.GetComponent<Animator>().Play("Hina_Special 0");
                break;
                case Characters.ROB:
                    cam.GetComponent<Animator>().Play("Rob_Special 0");
                break;
                case Characters.SIL:
                    cam.GetComponent<Animator>().Play("Sil_Special 0");
                break;
            }
        }
        // Spawning stops before existing enemies are destroyed, and the list is cleared afterward
        // so no stale references remain.
        EnemyManager.Instance.canSpawn = false;
        for (int i = 0; i < EnemyManager.Instance.enemies.Count; i++)
        {
            EnemyManager.Instance.enemies[i].GetComponent<BaseAI>().Dest();
        }
        EnemyManager.Instance.enemies.Clear();

        // Each surviving pilot is saved before the save data is written, so this run's progress
        // goes into that write.
        foreach (GameObject player in players)
        {
            if (player != null)
            {
                player.GetComponent<Pilot>().SavePilot();
            }
        }
        SaveDataManager.i.SaveData();

        if (ObjectiveManager.i.activeObjectiveIndex == 0)
        {
            // Objective 0 posts player 0's score to the leaderboard and always shows the completed
            // menu, whatever success is.
            SteamTest.Instance.AddScoreToLeaderboard((int)playerScores[0]);
        }
        // Set before the menus appear, which stops LevelTimers from running on later frames.
        GameController.isGameOver = true;
        if (ObjectiveManager.i.activeObjectiveIndex == 0)
        {
            menuManager.ShowMenu(simCompleted);
        }
        else
        {
            if (success)
            {
                menuManager.ShowMenu(simCompleted);
            }
            else
            {
                menuManager.ShowMenu(simFailed);
            }
        }
        if (success)
        {
            foreach (GameObject player in players)
            {
                Destroy(player);
            }
        }
        else
        {
            foreach (GameObject player in players)
            {
                Destroy(player);
            }
        }
    }

    public IEnumerator StartWander()
    {
        // After two seconds, player control is switched off and PlayerWander takes over for each
        // of the numPlayers players.
        yield return new WaitForSeconds(2);
        for (int i = 0; i < numPlayers; i++ )
        {
            players[i].GetComponent<Plane>().enabled = false;
            players[i].GetComponent<PlayerWander>().enabled = true;
            players[i].GetComponent<PlayerWander>().Initialize();
        }
    }

    //use this for getting the wingman target
    public List<GameObject> GetTargets(int count)
    {
        // Consecutive picks never share an index. Because last starts at 0, the first pick is
        // never index 0. Indices that are not consecutive may repeat.
        int index;
        int last = 0;
        List<GameObject> picked = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            index = Random.Range(0, targets.Count);
            while (index == last)
                index = Random.Range(0, targets.Count);
            last = index;
            picked.Add(targets[index]);
        }
        return picked;
    }

    public void CreateField()
    {
        targets = new List<GameObject>();

        GameObject go;
        for (int i = 0; i < numTargets; i++)
        {
            go = Instantiate(playerPoint);
            go.name = "WingmanTarget_" + i;
            // A random point inside a sphere of radius fieldWidth, flattened to height 15. This
            // places targets on a disk of up to 150 units that is denser toward the centre.
            go.transform.position = Random.insideUnitSphere * fieldWidth;
            go.transform.position = new Vector3(go.transform.position.x, 15, go.transform.position.z);
            targets.Add(go);
            // Parented after positioning, so the world position is kept. From then on the targets
            // move with this camera-tracking object.
            go.transform.parent = this.transform;
        }
    }

    public List<GameObject> GetStationaryTargets(int count)
    {
        int index;
        int last = 0;
        List<GameObject> picked = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            // Same picking rule as GetTargets, applied to the stationary field.
            index = Random.Range(0, stationaryTargets.Count);
            while (index == last)
                index = Random.Range(0, stationaryTargets.Count);
            last = index;
            picked.Add(stationaryTargets[index]);
        }
        return picked;
    }

    public void CreateStationaryField()
    {
        stationaryTargets = new List<GameObject>();

        GameObject go;
        for (int i = 0; i < numTargets; i++)
        {
            go = Instantiate(playerPoint);
            go.name = "StnTarget" + i;
            go.transform.position = Random.insideUnitSphere * fieldWidth;
            go.transform.position = new Vector3(go.transform.position.x, 15, go.transform.position.z);
            // These points are not parented, so they stay fixed in world space while the manager
            // follows the camera.
            stationaryTargets.Add(go);
        }
    }

}
