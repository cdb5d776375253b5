/*
 * Inspector data for an objective's pilot: the character, three skill point values, lives, ally
 * pilots and slots, and tag-team pilots with their own skill points; there is no behaviour of its
 * own.
 */
using UnityEngine;

[System.Serializable]
public class TagTeamSetup
{
    public Characters tagTeamPilot;

    /// <summary>
    /// Range only limits the inspector slider to -1..10.
    /// </summary>
    [Range(-1, 10)]
    public int skill1PointsTagTeam;

    [Range(-1, 10)]
    public int skill2PointsTagTeam;

    [Range(-1, 10)]
    public int skill3PointsTagTeam;
}

//works as connection to plane manager and player manager
public class PilotComponent : MonoBehaviour
{
    public Characters pilot;

    [Range(-1, 10)]
    public int skill1Points;

    [Range(-1, 10)]
    public int skill2Points;

    [Range(-1, 10)]
    public int skill3Points;

    public int playerLives = 0;

    public Characters[] allyPilots;
    public GameObject[] allySlot;
    public TagTeamSetup[] tagTeamPilots;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
