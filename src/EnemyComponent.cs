/*
 * Holds an enemy's skin, endless flag, clone prefab and wave tables for other components to read.
 */
using UnityEngine;

public class EnemyComponent : MonoBehaviour
{
    public Skin enemySkin;
    public bool isEndless;
    public GameObject professorClonePrefab;
    public DifficultyWave[] campaignWaves;
    public DifficultyWaveCampaign[] probabilityWaves;
}
