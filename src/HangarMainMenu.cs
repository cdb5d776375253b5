/*
 * Shows the selected pilot's portrait between the portraits of its neighbouring pilots and
 * displays the selected plane preset's menu model under modelPos. Start fetches Rewired player 0
 * and calls Refresh, which reads selectedPilot from the save, wraps the neighbour indices over six
 * pilots, focuses pilotButton and rebuilds the model. Update sends the player back to the main
 * menu on UICancel unless the animator is in its Closed state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HangarMainMenu : Menu {

	Rewired.Player p;
	public Image selectedPilot;
	public Image leftShadow;
	public Image rightShadow;

	[System.NonSerialized]
	public GameObject model;
	public Transform modelPos;
	
	
	public GameObject pilotButton;

	// Use this for initialization
	public void Start () {
		p = Rewired.ReInput.players.GetPlayer(0);
		Refresh();
	}

	public void Refresh() {

		// Wraps over pilot indices 0 to 5: pilot 0 gives left 5 and right 1, and pilot 5 gives
		// left 4 and right 0.
		int left = SaveDataManager.i.save.selectedPilot - 1;
		int right = SaveDataManager.i.save.selectedPilot + 1;
		if (left < 0) {
			left = 5;
		}
		if (right > 5) {
			right = 0;
		}

		EventSystem.current.SetSelectedGameObject(pilotButton);
		selectedPilot.sprite = SpriteManager.i.pilotHappyFull[SaveDataManager.i.save.selectedPilot];
		leftShadow.sprite = SpriteManager.i.pilotHappyFull[left];
		rightShadow.sprite = SpriteManager.i.pilotHappyFull[right];
		SetPlaneModel();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
		// Checks layer 0 only; cancel input is ignored while that layer's current state is Closed.
		if ((!_animator.GetCurrentAnimatorStateInfo(0).IsName("Closed")) && (p.GetButtonDown("UICancel"))) {
			ReturnToMainMenu();
		}
	}

	public void ReturnToMainMenu() {
		LoadingScreen.show("MainMenu");

	}


	public void SetPlaneModel() {
		PlaneType plane = PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].type;
		if (model != null) {
			// Destroys the previous model so only one plane model exists.
			Destroy (model);
		}
		// The prefab path comes from the PlaneType enum name, giving
		// PlayerPlanes/_MainMenu/<type>_Menu.
		GameObject prefab = Resources.Load("PlayerPlanes/_MainMenu/" + plane.ToString() + "_Menu", typeof(GameObject)) as GameObject;
		model = Instantiate(prefab, Vector3.zero, Quaternion.identity);
		model.name = "Plane";
		// SetParent keeps the world scale by default, so the prefab's own local scale is saved
		// first and restored under modelPos.
		Vector3 originalScale = model.transform.localScale;
		model.transform.SetParent(modelPos);
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
		model.transform.localScale = originalScale;


		model.SetActive(true);
	}

	public void ExitScreen() {
		if (model != null) {
			// Only hides the model; the next SetPlaneModel call destroys it and makes a new one.
			model.SetActive(false);
		}
	}


}
