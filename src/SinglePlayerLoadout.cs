/*
 * Shows five plane presets from PlaneCollection and copies the chosen preset's upgrade values,
 * together with a chosen pilot index, into SaveDataManager's save data. Load fills the preset
 * rows, the select handlers store indices, and MakeSelection does the copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class SinglePlayerLoadout : Menu {
    public Sprite[] weaponSprites; 
	public Sprite[] wingmanSprites; 
	public Sprite[] upgradeSprites; 
	public Text[] presetNames; 

	public Image[] weaponImg1; 
	public Image[] weaponImg2; 
	public Image[] weaponImg3; 
	public Image[] wingmanImgs1; 
	public Image[] wingmanImgs2; 
	public Image[] wingmanImgs3; 
	public Image[] wingmanImgs4; 
	public Image[] wingmanImgs5; 
	public Image[] wingmanImgs6; 
	public Image[] upgradeImgs1; 
	public Image[] upgradeImgs2; 

	/// <summary>
	/// Only stored here. It reaches the save data when MakeSelection runs, which SelectLoadout
	/// triggers, so a pilot picked after the loadout is not written until the next call.
	/// </summary>
	int selectedPilot; 
	int selectedLoadout; 
	// Use this for initialization
	void Start () {
		Load ();
	}
	
	public void Load(){
		// Fixed at five presets, so every image and text array and PlaneCollection.i.stats need at
		// least five entries. The stored upgrade numbers index the sprite arrays directly.
		for(int i=0; i<5; i++){
			presetNames[i].text = PlaneCollection.i.stats[i].type.ToString();
			wingmanImgs1[i].sprite = wingmanSprites[PlaneCollection.i.stats[i].hunterUpgrade1];  
			wingmanImgs5[i].sprite = wingmanSprites[PlaneCollection.i.stats[i].shieldUpgrade1];  
			upgradeImgs1[i].sprite = upgradeSprites[PlaneCollection.i.stats[i].upgradeSlot1];  
			upgradeImgs2[i].sprite = upgradeSprites[PlaneCollection.i.stats[i].upgradeSlot2];  
		}

	}
	
	public void MakeSelection(){
		SaveDataManager.i.save.selectedPilot = selectedPilot;
		SaveDataManager.i.save.hunterUpgrade1 =  PlaneCollection.i.stats[selectedLoadout].hunterUpgrade1;
		SaveDataManager.i.save.hunterUpgrade2 =  PlaneCollection.i.stats[selectedLoadout].hunterUpgrade2;
		SaveDataManager.i.save.shieldUpgrade1 =  PlaneCollection.i.stats[selectedLoadout].shieldUpgrade1;
		SaveDataManager.i.save.shieldUpgrade2 =  PlaneCollection.i.stats[selectedLoadout].shieldUpgrade2;
		SaveDataManager.i.save.slottedUpgrade1 =  PlaneCollection.i.stats[selectedLoadout].upgradeSlot1;
		SaveDataManager.i.save.slottedUpgrade2 =  PlaneCollection.i.stats[selectedLoadout].upgradeSlot2;


	}

	public void SelectPilot(int index){
		selectedPilot = index; 
	}
	
	public void SelectLoadout(int index){
		selectedLoadout = index; 

		MakeSelection();
	}

	public void LoadHangar(){
		Application.LoadLevel("Hangar");
	}
}
