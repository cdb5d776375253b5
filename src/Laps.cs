using UnityEngine;

/// <summary>
/// Race progress of the player: the level's checkpoints, the one to pass next and the lap being flown.
/// </summary>
public class Laps : MonoBehaviour {

	public Transform[] checkPointArray;

	public static Transform[] checkpointA;
	public static int currentCheckpoint;
	public static int currentLap;

	void Start() {
		checkpointA = checkPointArray;
		currentCheckpoint = 0;
		currentLap = 0;
	}

}
