/*
 * Spawns enemies around the camera and decides when waves move on, in one of two modes that
 * LoadStats picks from the active objective. Fixed waves in campaignWaves count down numberToSpawn
 * for each prefab and are spawned by Spawn. Probability waves in probabilityWaves pick a prefab by
 * cumulative percentages and are spawned by EndlessSpawn or CustomSpawn. Each spawn coroutine
 * waits spawnDelay, makes one spawn attempt and then starts itself again, so once CountDown starts
 * a loop it repeats while the component runs. UpdateWave, called from outside, moves the waves on,
 * and both the spawn loops and the wave updaters share numEnemies, spawnDelay, spawnedEnemies and
 * currentWave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


public class EnemyManager : MonoBehaviour
{
    static EnemyManager instance;

    public event EnemiesCreated EnemiesCreatedEvent;

    public static EnemyManager Instance
    {
        get { return instance; }
    }
    #region Declarations
    /// <summary>
    /// When true, the field targets are spawned with their MeshRenderer enabled, so they show up in
    /// the scene.
    /// </summary>
    public bool debug = true;
    public DifficultyWave[] campaignWaves;
    public DifficultyWaveCampaign[] probabilityWaves;
    [HideInInspector]
    public List<GameObject> targets;
    [HideInInspector]
    public List<GameObject> enemies;
    public int numTargets;
    /// <summary>
    /// Size of the current wave, reloaded each time the wave repeats, advances or resets.
    /// </summary>
    int numEnemies;
    float spawnDelay;
    /// <summary>
    /// Number of enemies created in the current wave, set back to enemies.Count whenever the wave
    /// changes, so enemies still alive count toward the new wave.
    /// </summary>
    int spawnedEnemies;
    int currentWave;
    int waveProgress;
    public Canvas canvas;
    /// <summary>
    /// False selects campaignWaves and Spawn; true selects probabilityWaves and one of EndlessSpawn
    /// or CustomSpawn.
    /// </summary>
    bool campaign;
    public Transform[] spawnPoints;
    public Sprite indicatorDot;
    public float fieldWidth = 150;
    public GameObject allyPrefab;
    public int[] waveTargets = new int[] { 1, 5, 10, 15, 20 };
    public bool canSpawn = true;
    public List<GameObject> clones;
    public List<GameObject> lewisClones = new List<GameObject>();
    /// <summary>
    /// Naming and id counter for clones; it starts at -20 and goes down by one per clone, so clones
    /// are numbered -20, -21 and so on.
    /// </summary>
    public int allyCount = -20;
    public GameObject enemyPoint;

    bool endless = true;
    int waveRepeated;
    private int totalWaveCount = 1;
    #endregion  

    public void Awake()
    {
        instance = this;
        CreateField();
        enemies = new List<GameObject>();
    }

    public void Start()
    {
        LoadStats();
        ResetWaves();
    }
    /// <summary>
    /// Builds a new array of fixed waves, copying each field and each prefab entry from the
    /// objective, while probability waves are taken as the objective's own array reference. When
    /// the objective supplies both kinds, the probability check runs last and leaves campaign true.
    /// </summary>
    public void LoadStats()
    {
        if(ObjectiveManager.i.GetActiveObjective().GetComponent<EnemyComponent>())
        {
            EnemyComponent components = ObjectiveManager.i.GetActiveObjective().GetComponent<EnemyComponent>();
            if(components.campaignWaves.Length>0)
            {
                campaignWaves = new DifficultyWave[components.campaignWaves.Length];
                for(int i = 0; i < components.campaignWaves.Length;i++)
                {
                    campaignWaves[i].numEnemies = components.campaignWaves[i].numEnemies;
                    campaignWaves[i].timesToExecute = components.campaignWaves[i].timesToExecute;
                    campaignWaves[i].waitUntilEmptyToProceed = components.campaignWaves[i].waitUntilEmptyToProceed;
                    campaignWaves[i].spawnDelay = components.campaignWaves[i].spawnDelay;
                    campaignWaves[i].enemyPrefabs = new EnemyPrefab[components.campaignWaves[i].enemyPrefabs.Length];
                    for(int j = 0; j < components.campaignWaves[i].enemyPrefabs.Length; j++)
                    {
                        campaignWaves[i].enemyPrefabs[j].prefab = components.campaignWaves[i].enemyPrefabs[j].prefab;
                        campaignWaves[i].enemyPrefabs[j].numberToSpawn = components.campaignWaves[i].enemyPrefabs[j].numberToSpawn;
                        campaignWaves[i].enemyPrefabs[j].maxAllowedAtATime = components.campaignWaves[i].enemyPrefabs[j].maxAllowedAtATime;
                    }
                }
                campaign = false;
            }
            if(components.probabilityWaves.Length > 0)
            {
                probabilityWaves = components.probabilityWaves;
                campaign = true;
            }
            endless = components.isEndless;
        }
    }


    public IEnumerator CountDown()
    {
        // Starts the chosen spawn loop, and the single yield only makes this usable as a
        // coroutine.
        StartGame();
        yield return 0;
    }

    void StartGame()
    {
        if (!campaign)
        {
            StartCoroutine(Spawn());
        }
        else
        {
            // One objective index uses CustomSpawn, which also checks a saved per-prefab toggle
            // before spawning.
            if (ObjectiveManager.i.activeObjectiveIndex == 63)
            {
                StartCoroutine(CustomSpawn());
            }
            else
            {
                StartCoroutine(EndlessSpawn());
            }
        }
    }

    /// <summary>
    /// Each physics step moves this object and the parent of the spawn points to the camera's x and
    /// z at GameController.yValue, so spawn points and field targets follow the camera. Game over
    /// stops spawning, on tutorial objectives the tutorial decides, and otherwise canSpawn keeps
    /// whatever value it already had.
    /// </summary>
    public void FixedUpdate()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, GameController.yValue, Camera.main.transform.position.z);
        spawnPoints[0].transform.parent.transform.position = new Vector3(Camera.main.transform.position.x, GameController.yValue, Camera.main.transform.position.z);
        if(GameController.isGameOver)
        {
            canSpawn = false;
        }
        else if (ObjectiveManager.i.GetActiveObjective().hasTutorial)
        {
            if (!TutorialManager.Instance.canEnemySpawn)
            {
                canSpawn = false;
            }
            else
            {
                canSpawn = true;
            }
        }
    }

    /// <summary>
    /// Spawns the objective's clone prefab at pos and registers it in clones, lewisClones and
    /// enemies. Unlike CreateEnemies, it neither raises spawnedEnemies nor fires
    /// EnemiesCreatedEvent.
    /// </summary>
    public void SpawnLewisClones(Transform pos)
    {
        GameObject clone = Instantiate(ObjectiveManager.i.GetActiveObjective().GetComponent<EnemyComponent>().professorClonePrefab, pos.position, pos.rotation);
        if (GameController.extendedRadar)
        {
            clone.GetComponent<Indicator>().canvas = canvas;
            clone.GetComponent<Indicator>().enabled = true;
        }
        if (GameController.scanner)
        {
            clone.GetComponent<EnemyHealthBar>().canvas = canvas;
            clone.GetComponent<EnemyHealthBar>().enabled = true;
        }
        clone.name = "Clone_" + allyCount.ToString();
        clones.Add(clone);
        lewisClones.Add(clone);
        clone.GetComponent<EnemyPilotClone>().Initialize(allyCount, 0);
        allyCount--;
        enemies.Add(clone);
    }

    /// <summary>
    /// Places prefab at a random spawn point, turns on the radar indicator and the health bar when
    /// the matching GameController flags are set, and then registers the enemy according to the
    /// component it carries.
    /// </summary>
    void CreateEnemies(GameObject prefab)
    {
        //Instantiate an enemy of an enemyType.
        GameObject enemy;

        enemy = Instantiate(prefab, spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
        if (GameController.extendedRadar)
        {
            enemy.GetComponent<Indicator>().canvas = canvas;
            enemy.GetComponent<Indicator>().enabled = true;
        }
        if (GameController.scanner)
        {    
                enemy.GetComponent<EnemyHealthBar>().canvas = canvas;
                enemy.GetComponent<EnemyHealthBar>().enabled = true;
        }
        // The names matter: the spawn loops count live enemies of a kind by matching "Enemy_" plus
        // the prefab name, or the "Clone_" prefix.
        if (enemy.GetComponent<HunterType>() || enemy.GetComponent<RoamingType>() || enemy.GetComponent<RacingType>())
        {
            enemy.name = "Enemy_" + prefab.name;
            enemies.Add(enemy);
            BaseAI enemyAI = enemy.GetComponent(typeof(BaseAI)) as BaseAI;
            enemyAI.Initialize();
            // The minion drop is rolled here, when the enemy spawns, and stored as its powerup.
            enemyAI.powerup = DropManager.Instance.AddItemToMinon();
        }
        else if(enemy.GetComponent<EnemyPilotClone>())
        {
            enemy.name = "Clone_" + allyCount.ToString();
            enemies.Add(enemy);
            clones.Add(enemy);
            enemy.GetComponent<EnemyPilotClone>().Initialize(allyCount, 0);
            allyCount--;

            // Only a clone that spawns while the enemy HUD is hidden sets the HUD's face and plane
            // icons.
            if (PlayerManager.Instance.hud.enemyHud.activeInHierarchy == false)
            {
                PlayerManager.Instance.hud.enemyHud.SetActive(true);
                PlayerManager.Instance.hud.enemyFace.sprite = SpriteManager.i.pilotAngryHud[(int)enemy.GetComponent<ClonePilotComponent>().pilot];
                PlayerManager.Instance.hud.enemyPlane.sprite = SpriteManager.i.planeIcons[(int)enemy.GetComponent<EnemyPilotClone>().type];
            }
        }

        // Counts every instantiated prefab, including one that matches neither branch and so never
        // enters enemies.
        spawnedEnemies++;
        if (EnemiesCreatedEvent != null)
        {
            EnemiesCreatedEvent(enemies);
        }
    }

    /// <summary>
    /// Picks count targets at random and draws again whenever a draw equals the previous one, so
    /// the same target never appears twice in a row, though it can come back later in the list.
    /// </summary>
    public List<GameObject> GetTargets(int count)
    {
        int lastIndex;
        int index = 0;
        List<GameObject> tempTargets = new List<GameObject>();

        for (int i = 0; i < count; i++)
        {
            lastIndex = index;
            index = UnityEngine.Random.Range(0, targets.Count);
            while (index == lastIndex)
            {
                index = UnityEngine.Random.Range(0, targets.Count);
            }
            lastIndex = index;
            tempTargets.Add(targets[index]);
        }
        return tempTargets;
    }

    public List<GameObject> GetRaceTargets()
    {
        List<GameObject> tempTargets = new List<GameObject>();
        for (int i = 0; i < PlayerManager.Instance.checkpoints.checkPointArray.Length; i++)
        {
            tempTargets.Add(PlayerManager.Instance.checkpoints.checkPointArray[i].gameObject);
        }
        foreach (Transform i in PlayerManager.Instance.checkpoints.checkPointArray)
        {
            tempTargets.Add(i.gameObject);
        }

        return tempTargets;
    }

    /// <summary>
    /// Places numTargets points at random x and z within fieldWidth of the world origin, at height
    /// 15, then parents each one to this object so it keeps its offset as the object moves; e.g. a
    /// fieldWidth of 150 keeps x and z between -150 and 150.
    /// </summary>
    public void CreateField()
    {
        targets = new List<GameObject>();
        for (int i = 0; i < numTargets; i++)
        {
            GameObject target;
            if (debug)
            {
                target = Instantiate(enemyPoint);
                target.GetComponent<MeshRenderer>().enabled = true;
            }
            else
            {
                target = Instantiate(enemyPoint);
            }
            target.name = "EnemyTarget_" + i;
            target.transform.position = UnityEngine.Random.insideUnitSphere * fieldWidth;
            target.transform.position = new Vector3(target.transform.position.x, 15, target.transform.position.z);
            targets.Add(target);
            target.transform.parent = transform;
        }
    }
    //This simply determines if we should update the wave or not based off of the wave parameters and the enemies alive.
    public void UpdateWave(float value)
    {
       
        // Probability waves move on through UpdateCampaignWave on every call; the rest of the
        // method handles fixed waves.
        if(campaign)
        {
            UpdateCampaignWave(value);
            return;
        }
        // With waitUntilEmptyToProceed set, a wave ends only when enemies is empty and every
        // prefab's numberToSpawn has reached zero; without it, the list does not need to be empty.
        if (campaignWaves[currentWave].waitUntilEmptyToProceed)
        {
            if (enemies.Count == 0)
            {
                foreach (EnemyPrefab i in campaignWaves[currentWave].enemyPrefabs)
                {
                    if (i.numberToSpawn != 0)
                    {
 
                        return;
                    }
                }
                // A wave repeats while its timesToExecute is above 1, and the last wave repeats
                // instead of advancing. Each repeat lowers timesToExecute by one, so a wave
                // starting at 3 repeats on two calls before it moves on.
                if (campaignWaves[currentWave].timesToExecute > 1 || currentWave >= campaignWaves.Length-1)
                {
 
                    RepeatWave();
                }
                else if (currentWave < campaignWaves.Length - 1)
                {
 
                    IncreaseWave();
                }
            }
            
        }
        if (!campaignWaves[currentWave].waitUntilEmptyToProceed)
        {
            foreach (EnemyPrefab i in campaignWaves[currentWave].enemyPrefabs)
            {
                if (i.numberToSpawn != 0)
                {
                    return;
                }
            }

            if (campaignWaves[currentWave].timesToExecute > 1 || currentWave >= campaignWaves.Length - 1)
            {
                
                RepeatWave();
            }
            else if (currentWave < campaignWaves.Length - 1)
            {
                
                IncreaseWave();
            }
        }



        
    }
    //Resets the wave if we need to loop it.
    public void RepeatWave()
    {
        campaignWaves[currentWave].timesToExecute--;
        numEnemies = campaignWaves[currentWave].numEnemies;
        // Hardcore divides the wave size by 3 with integer division and raises a result of 0 to 1;
        // e.g. 10 becomes 3 and 2 becomes 1.
        if (GameController.isHardcore)
        {
            numEnemies /= 3;
            if (numEnemies <= 0)
                numEnemies = 1;
        }
        spawnDelay = campaignWaves[currentWave].spawnDelay;
        spawnedEnemies = enemies.Count;
        totalWaveCount++;
        Debug.Log("Repeating Wave: " + currentWave);
    }
    //Increases wave if we are to proceed into the next wave.
    public void IncreaseWave()
    {
        // UpdateWave calls this only while currentWave is below the last index, so the new index
        // is always in range.
        currentWave++;
        numEnemies = campaignWaves[currentWave].numEnemies;
        if (GameController.isHardcore)
        {
            numEnemies /= 3;
            if (numEnemies <= 0)
                numEnemies = 1;
        }

        spawnDelay = campaignWaves[currentWave].spawnDelay;
        spawnedEnemies = enemies.Count;
        Debug.Log("Increasing Wave to: " + currentWave);
        totalWaveCount++;
        if (currentWave > campaignWaves.Length-1)
        {
            
            if (endless)
            {
               
                ResetWaves();
            }
        }
    }

    /// <summary>
    /// Goes back to wave 0 of each array that is not empty. When both are filled, the probability
    /// wave's size and delay are kept because they are written last.
    /// </summary>
    public void ResetWaves()
    {
        if (campaignWaves.Length > 0)
        {
            currentWave = 0;
            numEnemies = campaignWaves[currentWave].numEnemies;
            spawnDelay = campaignWaves[currentWave].spawnDelay;
            spawnedEnemies = 0;
            waveRepeated = 0;
        }
        if (probabilityWaves.Length > 0)
        {
            currentWave = 0;
            numEnemies = probabilityWaves[currentWave].numEnemies;
            spawnDelay = probabilityWaves[currentWave].spawnDelay;
            spawnedEnemies = 0;
            waveRepeated = 0;

        }
        waveProgress = 0;
    }

    /// <summary>
    /// Makes one attempt per run: after spawnDelay it picks a random prefab entry from the current
    /// fixed wave. That entry is spawned only if it has numberToSpawn left and fewer than
    /// maxAllowedAtATime of its kind are alive. A pick that fails is not retried until the next
    /// delay.
    /// </summary>
    public IEnumerator Spawn()
    {
        
        yield return new WaitForSeconds(spawnDelay);
            // Spawning goes on while either the live count or the created count is below
            // numEnemies.
            if (enemies.Count < numEnemies || spawnedEnemies < numEnemies)
            {
                if (canSpawn)
                {
                    int rand = UnityEngine.Random.Range(0, campaignWaves[currentWave].enemyPrefabs.Length);
                    if (campaignWaves[currentWave].enemyPrefabs[rand].numberToSpawn > 0)
                    {
                        int alreadyAlive = 0;
                        foreach (GameObject i in enemies)
                        {
                            if (i != null)
                            {
                                if (i.name == "Enemy_" + campaignWaves[currentWave].enemyPrefabs[rand].prefab.name)
                                {
                                    alreadyAlive++;
                                }
                                // Any clone in the list counts toward a clone prefab's limit,
                                // whatever prefab it came from.
                                if (i.name.StartsWith("Clone_") && campaignWaves[currentWave].enemyPrefabs[rand].prefab.GetComponent<EnemyPilotClone>())
                                {
                                    alreadyAlive++;
                                }
                            }
                        }
                        if (alreadyAlive < campaignWaves[currentWave].enemyPrefabs[rand].maxAllowedAtATime)
                        {
                            CreateEnemies(campaignWaves[currentWave].enemyPrefabs[rand].prefab);
                            campaignWaves[currentWave].enemyPrefabs[rand].numberToSpawn--;
                        }
                    }
                }
            }

        // Each attempt starts a new coroutine instead of looping, and every new run reads
        // spawnDelay again.
        StartCoroutine(Spawn());
    }

    //THIS SECTION HANDLES THE UPDATING OF WAVES

    public void UpdateCampaignWave(float value)
    {
        // Each call adds one step toward killsToProgress. When the goal is reached, the wave
        // repeats while waveRepeated stays below numTimesToRepeatWave and otherwise moves on; a
        // wave marked shouldLoopForever never changes. currentWave is clamped, so moving past the
        // last wave keeps the last one running. E.g. with numTimesToRepeatWave 2, the first
        // completion repeats the wave and the second advances.
        waveProgress++;
        if (waveProgress >= probabilityWaves[currentWave].killsToProgress)
        {
            if (!probabilityWaves[currentWave].shouldLoopForever)
            {
                waveRepeated++;
                if (waveRepeated < probabilityWaves[currentWave].numTimesToRepeatWave)
                {
                    totalWaveCount++;
                    waveProgress = 0;
                    currentWave = Mathf.Clamp(currentWave, 0, probabilityWaves.Length - 1);
                    numEnemies = probabilityWaves[currentWave].numEnemies;
                    spawnDelay = probabilityWaves[currentWave].spawnDelay;
                    spawnedEnemies = enemies.Count;
                }
                else
                {
                    currentWave++;
                    waveRepeated = 0;
                    totalWaveCount++;
                    waveProgress = 0;
                    currentWave = Mathf.Clamp(currentWave, 0, probabilityWaves.Length - 1);
                    numEnemies = probabilityWaves[currentWave].numEnemies;
                    spawnDelay = probabilityWaves[currentWave].spawnDelay;
                    spawnedEnemies = enemies.Count;
                    Debug.Log("Increasing Wave to: " + currentWave);

                    if (currentWave > probabilityWaves.Length - 1)
                    {
                        ResetWaves();
                    }
                }

            }
        }
    }


    public IEnumerator EndlessSpawn()
    {

        yield return new WaitForSeconds(spawnDelay);
        // Draws an integer from 0 to 100 inclusive and walks the cumulative probabilities. The
        // first prefab whose interval holds the roll and whose live count is below its
        // maxAllowedAtATime is spawned. E.g. with probabilities 60 and 40, a roll of 60 falls in
        // both intervals: the first prefab is tried, and if its limit is reached the second one
        // gets the roll.
        int random = UnityEngine.Random.Range(0, 101);
        float pct = 0;
        // && binds tighter than ||, so a keepFull wave refills up to numEnemies alive, while any
        // other wave stops once numEnemies have been created.
        if (enemies.Count < numEnemies && probabilityWaves[currentWave].keepFull || spawnedEnemies < numEnemies && !probabilityWaves[currentWave].keepFull)
        {
            if (canSpawn)
            {
                for (int i = 0; i < probabilityWaves[currentWave].prefabs.Length; i++)
                {
                    if (random <= probabilityWaves[currentWave].probabilities[i] + pct && random >= pct)
                    {
                        int alreadyAlive = 0;
                        foreach (GameObject j in enemies)
                        {
                            if (j != null)
                            {
                                if (j.name == "Enemy_" + probabilityWaves[currentWave].prefabs[i].name)
                                {
                                    alreadyAlive++;
                                }
                                if (j.name.StartsWith("Clone_") && probabilityWaves[currentWave].prefabs[i].GetComponent<EnemyPilotClone>())
                                {
                                    alreadyAlive++;
                                }
                            }
                        }
                        if (alreadyAlive < probabilityWaves[currentWave].maxAllowedAtATime[i])
                        {
                            CreateEnemies(probabilityWaves[currentWave].prefabs[i]);
                            break;
                        }
                    }
                    pct += probabilityWaves[currentWave].probabilities[i];
                }
            }
        }
        StartCoroutine(EndlessSpawn());
    }

    public IEnumerator CustomSpawn()
    {

        yield return new WaitForSeconds(spawnDelay);
        int random = UnityEngine.Random.Range(0, 101);
        float pct = 0;
        if (enemies.Count < numEnemies && probabilityWaves[currentWave].keepFull || spawnedEnemies < numEnemies && !probabilityWaves[currentWave].keepFull)
        {
            if (canSpawn)
            {
                for (int i = 0; i < probabilityWaves[currentWave].prefabs.Length; i++)
                {
                    if (random <= probabilityWaves[currentWave].probabilities[i] + pct && random >= pct)
                    {
                        int alreadyAlive = 0;
                        foreach (GameObject j in enemies)
                        {
                            if (j != null)
                            {
                                if (j.name == "Enemy_" + probabilityWaves[currentWave].prefabs[i].name)
                                {
                                    alreadyAlive++;
                                }
                                if (j.name.StartsWith("Clone_") && probabilityWaves[currentWave].prefabs[i].GetComponent<EnemyPilotClone>())
                                {
                                    alreadyAlive++;
                                }
                            }
                        }
                        // Same selection as EndlessSpawn, but a prefab is also skipped unless the
                        // saved toggledEnemies entry at the same index is set.
                        if (alreadyAlive < probabilityWaves[currentWave].maxAllowedAtATime[i] && SaveDataManager.i.save.selectedEnemies.toggledEnemies[i])
                        {
                            CreateEnemies(probabilityWaves[currentWave].prefabs[i]);
                            break;
                        }
                    }
                    pct += probabilityWaves[currentWave].probabilities[i];
                }
            }

        }
        StartCoroutine(CustomSpawn());
    }
}
