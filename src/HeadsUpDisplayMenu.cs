/*
 * Drives the in-game HUD. Start shows the ammo counter when the active objective has an
 * out-of-ammo game-over condition or an ammo-limit modifier, and hides the overheat images. It
 * also fills one ally slot per ally pilot, sets the combo to 1, picks the pilot's special images
 * and empties the medal bars. Each frame, Update turns ObjectiveManager.i.GetProgress into bronze,
 * silver and gold fill amounts, and SetMedal spawns that pilot's 3D medal under modelPos when the
 * earned tier changes. Other methods are callbacks for the combo text, powerup slot fills, the
 * wave banner and timed popups, and coroutines hide the banner and popups again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class HeadsUpDisplayMenu : Menu {
	public PauseMenu pause;

	//Left HUD Stuff
	public Text scoreText;
	public Image specialBar;
	public Image expBar;
	public Image healthBar;
	public Image shieldBar;
	public Text ammoCounter;
	public GameObject ammoCounterItem;
	
	public Image[] allyFace;
	public Image[] allyHealth;
	public Image[] allySpecial;
	public GameObject[] alliesHud;
	
	public GameObject enemyHud;
	public Image enemyFace;
	public Image enemyHealth;
	public Image enemyPlane;
	
	public GameObject[] wingmanHud;
	public Image[] wingmanIcons;
	public Image[] wingmanHealth;
	
	//Right HUD
	public Image heldItem;
	public Image secondaryItem;
	public Image slot1Upg;
	public Image slot2Upg;
	public Image slot3Upg;
	public Image specialPlane;
	public Image pilotFace;
	public Image bronzeMedal;
	public Image silverMedal;
	public Image goldMedal;
	
	public Image dizzyImg;
	public Image accelImg;
	public GameObject[] weaponOverheatImgs;
	public Image[] overheatDials;
	public Image[] cooldownDials;
	public Sprite[] specialImages;
	public Image img1;
	public Image img2;
	public Text enemiesLeft;

	
	public Text comboText;

	private GameObject model;
	public Transform modelPos;

	/// <summary>
	/// One prefab array per pilot, indexed by the tier number passed to SetMedal.
	/// </summary>
	public GameObject[] andreaMedals;
	public GameObject[] robMedals;
	public GameObject[] evaMedals;
	public GameObject[] haydeMedals;
	public GameObject[] hinaMedals;
	public GameObject[] silMedals;
	/// <summary>
	/// Begins at -1 so the first SetMedal call always spawns a medal.
	/// </summary>
	int currentEarned = -1;

	public GameObject WaveCounter;
	public Text waveNum;
	/// <summary>
	/// Seconds the wave banner stays visible, measured in scaled time by WaitForSeconds.
	/// </summary>
	public int waveCounterLength = 2;

	public GameObject[] planeIcons;
	public GameObject[] InGamePopups;

	// Use this for initialization
	public void Start () {
		//Ammo Counter if defeat by ammo
		if(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameOverCondition(Conditions.GameOverConditions.OUT_OF_AMMO) ||
			ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.AMMO_LIMIT)) {
			ammoCounterItem.SetActive(true);
		} else {
			ammoCounterItem.SetActive(false);
		}

		//weapons heat up images
		foreach(GameObject g in weaponOverheatImgs) {
			g.SetActive(false);
		}

		//Ally Wingman Stuff
		if(ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().allyPilots.Length != 0) {
			// Fills one slot per ally pilot, so alliesHud and allyFace need at least that many
			// entries; face sprites are indexed by the Characters enum value.
			for(int i = 0; i < ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().allyPilots.Length; i++) {
				alliesHud[i].SetActive (true);
				allyFace[i].sprite = SpriteManager.i.pilotHappyHud[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().allyPilots[i]];

			}
		}

		SetCombo(1);



		int pilot;
		// A pilot set on the objective overrides the save's selectedPilot; its enum value indexes
		// specialImages, so that array follows the Characters order.
		if (ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().pilot != Characters.NONE) {
			pilot = (int)ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().pilot;
		}else {
			pilot = SaveDataManager.i.save.selectedPilot;
		}
		img1.sprite = specialImages[pilot];
		img2.sprite = specialImages[pilot];
		// The chained assignment sets all three medal bars to 0.
		bronzeMedal.fillAmount = goldMedal.fillAmount = silverMedal.fillAmount = 0;
	}

	public override void Update () {
		base.Update();
		// Medals are updated for every objective index except 0 and 63; at those two, the bars are
		// emptied each frame.
		if (ObjectiveManager.i.activeObjectiveIndex != 0 && ObjectiveManager.i.activeObjectiveIndex != 63) {
			UpdateMedals ();
		} else {
			bronzeMedal.fillAmount = goldMedal.fillAmount = silverMedal.fillAmount = 0;
		}
	}
	
	public void SetCombo(int combo) {
		comboText.text = combo.ToString() + "x";
	}

	public void UpdateMedals() {
		//calculate amount for fill
		float progress = ObjectiveManager.i.GetProgress();

		// A negative progress value uses its magnitude and is shifted one tier down: -2.4 gives
		// 2.4, so bronze is full, silver is 0.4, and SetMedal(2) runs. A magnitude below 1 shows
		// nothing.
		if (progress < 0) {
			progress = Mathf.Abs(progress);
			if (progress < 1) {
				bronzeMedal.fillAmount = 0;
				silverMedal.fillAmount = 0;
				goldMedal.fillAmount = 0;
			} else if (progress >= 1 && progress < 2) {
				bronzeMedal.fillAmount = progress - 1;
				silverMedal.fillAmount = 0;
				goldMedal.fillAmount = 0;
				SetMedal(1);
			} else if (progress >= 2 && progress < 3) {
				bronzeMedal.fillAmount = 1;
				silverMedal.fillAmount = progress - 2;
				goldMedal.fillAmount = 0;
				SetMedal(2);
			} else if (progress >= 3) {
				bronzeMedal.fillAmount = 1;
				silverMedal.fillAmount = 1;
				goldMedal.fillAmount = progress - 3;
				SetMedal(3);
			}
			return;
		}
		
		
		
		
		// For non-negative progress the integer part picks the tier: 1.5 gives a full bronze bar,
		// silver at 0.5 and SetMedal(1), while 2.3 gives silver full, gold at 0.3 and SetMedal(2).
		if (progress < 1) {
			bronzeMedal.fillAmount = progress;
			silverMedal.fillAmount = 0;
			goldMedal.fillAmount = 0;
		} else if (progress >= 1 && progress < 2) {
			bronzeMedal.fillAmount = 1;
			silverMedal.fillAmount = progress - 1;
			goldMedal.fillAmount = 0;
			SetMedal(1);
		} else if (progress >= 2 && progress < 3) {
			bronzeMedal.fillAmount = 0;
			silverMedal.fillAmount = 1;
			goldMedal.fillAmount = progress - 2;
			SetMedal(2);
		} else if (progress >= 3) {
			bronzeMedal.fillAmount = 0;
			silverMedal.fillAmount = 0;
			goldMedal.fillAmount = 1;
			SetMedal(3);
		}
	}

	public void SetMedal(int i) {
		// Returning on an unchanged tier stops Update, which runs every frame, from respawning the
		// model.
		if (i == currentEarned) {
			return;
		}
		currentEarned = i;
		Characters character;
		// Chooses the pilot the same way Start does, so the medal matches the special images.
		if (ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().pilot != Characters.NONE) {
			character = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().pilot;
		}else {
			character = (Characters)SaveDataManager.i.save.selectedPilot;
		}
		if (model != null) {
			Destroy (model);
		}

		GameObject medalPrefab = null;

		// Only the six listed pilots pick a prefab, and it is chosen by the tier index.
		switch(character) {
			case(Characters.ANDREA):
			medalPrefab = andreaMedals[i];
			break;
			case(Characters.EVA):
			medalPrefab = evaMedals[i];
			break;
			case(Characters.HAYDE):
			medalPrefab = haydeMedals[i];
			break;
			case(Characters.HINA):
			medalPrefab = hinaMedals[i];
			break;
			case(Characters.ROB):
			medalPrefab = robMedals[i];
			break;
			case(Characters.SIL):
			medalPrefab = silMedals[i];
			break;
		}

		model = Instantiate(medalPrefab, Vector3.zero, Quaternion.identity);
		model.name = "Medal";
		Vector3 originalScale = model.transform.localScale;
		model.transform.SetParent(modelPos);
		model.transform.localPosition = Vector3.zero;
		// Faces the medal 180 degrees about Y relative to modelPos, keeping the prefab's own scale
		// as the hangar model does.
		model.transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
		model.transform.localScale = originalScale;
		
		
		model.SetActive(true);
	}

	public void UpdatePowerup1(int power, float fill) {
		// Values 1 to 3 select a slot, and any other value changes nothing.
		if (power == 1) {
			slot1Upg.fillAmount = fill;
		}
		if (power == 2) {
			slot2Upg.fillAmount = fill;
		}
		if (power == 3) {
			slot3Upg.fillAmount = fill;
		}
	}


	public void NewWave(int count) {
		waveNum.text = count.ToString();

		WaveCounter.SetActive(true);
		// Each call starts its own timer, and the banner hides waveCounterLength seconds after
		// this call.
		StartCoroutine(DisableWaveCounter());
	}

	public IEnumerator DisableWaveCounter() {
		yield return new WaitForSeconds (waveCounterLength);
		WaveCounter.SetActive(false);
		yield return 1;
	}
	public void EnableIngamePopup(int num) {
		// Shows the popup at this index and hides it after one second of scaled time.
		InGamePopups[num].SetActive(true);
		StartCoroutine(DisableInGamePopup(num));
	}

	public IEnumerator DisableInGamePopup(int n) {
		yield return new WaitForSeconds (1);
		InGamePopups[n].SetActive(false);
		yield return 1;
	}
}
