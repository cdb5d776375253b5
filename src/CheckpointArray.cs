/*
 * Hides its own GameObject at Start unless the active objective has the RACE modifier.
 */
using UnityEngine;

public class CheckpointArray : MonoBehaviour {

	public Transform[] checkPointArray;

	public void Start() {
		if (!ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.RACE)) {
			this.gameObject.SetActive(false);
		}
	}

}
