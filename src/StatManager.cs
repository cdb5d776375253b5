using UnityEngine;

[System.Serializable]
public class CustomGamesStats
{
    public int maxAmmo;
    public int laserBeamsInVolley;
    public float timeBetweenLaserVolleys;
    public float enemyShieldOnTime,enemyShieldOffTime;
    public bool bombsDisableEnemyShields;
    public float healthdrainDamagePerSecond, healthShotDamagePerSecond;
    public int minesInVolley;
    public float timeBetweenMines;
    public int missilesInVolley;
    public float timeForMissileVolleyActive;
    public float timeBetweenMissileVolleys;
    public float timeBetweenAimRandomize, timeBetweenControlInversion;
    public bool isLeftTurnDisabled;
    public int tagTeamPilots;
}
public class StatManager : MonoBehaviour
{
    public static StatManager i;
    public CustomGamesStats loadedStats;

    void Awake()
    {//singleton setup
     //if there is no instance yet set i to this and dont destroy it, otherwise destroy it
        if (!i)
        {
            i = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);//singleton code
    }
}
