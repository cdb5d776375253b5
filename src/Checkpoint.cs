/*
 * Advances a lap race held in the static Laps state when the player enters the checkpoint that is
 * next in order. It then recolours every checkpoint so that only the next one is green and has its
 * indicators on.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if (!other.CompareTag("Player")) {
			return;
		}
		if (transform == Laps.checkpointA[Laps.currentCheckpoint].transform) {
			// Example with three checkpoints: entering 0 counts a lap and moves on to 1, then 1
			// moves on to 2, and entering 2 wraps back to 0.
			if (Laps.currentCheckpoint + 1 < Laps.checkpointA.Length) {
				if (Laps.currentCheckpoint == 0) {
					Laps.currentLap ++;
					if (Laps.currentLap > ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().laps) {
						ObjectiveManager.i.ObjectiveEarned();
					}
				}
				Laps.currentCheckpoint ++;
			} else {
				Laps.currentCheckpoint = 0;
			}
		}
		UpdateVisual();
	}

	void UpdateVisual() {
		foreach (Transform cp in Laps.checkpointA) {
			cp.GetComponent<Renderer>().material.color = Color.red;
			cp.GetComponent<Indicator>().displayOffscreen = false;
			cp.GetComponent<Indicator>().displayOnScreen = false;
		}
		Laps.checkpointA[Laps.currentCheckpoint].GetComponent<Renderer>().material.color = Color.green;
		Laps.checkpointA[Laps.currentCheckpoint].GetComponent<Indicator>().displayOffscreen = true;
		Laps.checkpointA[Laps.currentCheckpoint].GetComponent<Indicator>().displayOnScreen = true;
	}

}
