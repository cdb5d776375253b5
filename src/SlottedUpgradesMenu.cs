/*
 * Lets the player pick the upgrades for the two upgrade slots of the plane at menu.currentIndex in
 * PlaneCollection. Start loads both slots into fields, draws the slot, weapon and wingman icons,
 * and enables a button per unlocked upgrade, chained for controller navigation. A button calls
 * Select to remember an upgrade, then Equip with a slot number places it, clears clashing slots
 * and writes the result back to PlaneCollection. ExitPage, which also runs on disable, saves again
 * and hands focus back to the parent menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired; 
using System.Collections.Generic;

public class SlottedUpgradesMenu : Menu {
    Player p;
    public MenuManager manager;
    public PlanesMenu menu;
    /// <summary>
    /// upgrade1 and upgrade2 mirror the plane's two slots while the page is open. tempIndex is the
    /// upgrade last passed to Select and waits for Equip.
    /// </summary>
    int upgrade1, upgrade2, tempIndex;


    /// <summary>
    /// Indexed by upgrade number. A nonzero entry makes Equip put that upgrade into both slots at
    /// once.
    /// </summary>
    public int[] upgradeSlotsNeeded; 

    public Button[] upgradeButtons;
    public Button[] unlockButton;
    public GameObject[] slots; 
    public Image[] weaponUpgrades;
    public Image[] upgrades;
    public Image[] wingmanUpgrades;

    public GameObject mouseBlocker;
    Vector3 mpos;


    public ScrollRect scrollRect;
    public RectTransform contentPanel;
    public GameObject backButton;

    /// <summary>
    /// Unlocked upgrade buttons, in the order CheckNavigationButtons finds them. The list is only
    /// emptied in Start.
    /// </summary>
    protected List<Button> activeButtons = new List<Button>();

    // Use this for initialization
    public void Start () {
        p = ReInput.players.GetPlayer(0);


        activeButtons = new List<Button>();
        LoadUpgrades();
    }

    public void SnapTo (RectTransform target) {
        Canvas.ForceUpdateCanvases();

        // Takes the target's distance below the content panel in the scroll view's local space and
        // adds the target's height, so the target lands near the top. For example, content at
        // local y 0 and a 50 tall target at y -300 give an anchored y of 350.
        var offsetPosition = (Vector2)scrollRect.transform.InverseTransformPoint(contentPanel.position) -
        (Vector2)scrollRect.transform.InverseTransformPoint(target.position);

        contentPanel.anchoredPosition = new Vector2(contentPanel.anchoredPosition.x, offsetPosition.y + target.rect.height);
   
    }

    public void SetUpgradeImages(){
        upgrades[0].sprite = SpriteManager.i.upgradeIcons[PlaneCollection.i.stats[menu.currentIndex].upgradeSlot1]; 
        upgrades[1].sprite = SpriteManager.i.upgradeIcons[PlaneCollection.i.stats[menu.currentIndex].upgradeSlot2]; 
        weaponUpgrades[0].sprite = SpriteManager.i.weaponIcons[PlaneCollection.i.stats[menu.currentIndex].selectedWeapon];

        if(PlaneCollection.i.stats[menu.currentIndex].upgradeSlot1 == (int)UpgradeType.DUALWEAPONRY || PlaneCollection.i.stats[menu.currentIndex].upgradeSlot2 == (int)UpgradeType.DUALWEAPONRY){
            weaponUpgrades[1].transform.gameObject.SetActive(true);
            weaponUpgrades[1].sprite  = SpriteManager.i.weaponIcons[PlaneCollection.i.stats[menu.currentIndex].secondaryWeapon];
        }
        else{
            weaponUpgrades[1].transform.gameObject.SetActive(false);
        }
        // Stored wingman values are 38 above their wingmanIcons index. A value of 0 shows the
        // blank first upgrade icon instead.
        if( PlaneCollection.i.stats[menu.currentIndex].hunterUpgrade1 != 0){
            wingmanUpgrades[0].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[menu.currentIndex].hunterUpgrade1 - 38]; 
        }
        else{
            wingmanUpgrades[0].sprite = SpriteManager.i.upgradeIcons[0];
        }
        if( PlaneCollection.i.stats[menu.currentIndex].shieldUpgrade1 != 0){
            wingmanUpgrades[1].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[menu.currentIndex].shieldUpgrade1 - 38]; 
        }
        else{
            wingmanUpgrades[1].sprite = SpriteManager.i.upgradeIcons[0];
        }

        // The second pair of wingman icons appears only when either slot holds NEXTGENWINGMAN. The
        // dual weapon icon above follows the same rule for DUALWEAPONRY.
        if(PlaneCollection.i.stats[menu.currentIndex].upgradeSlot1 == (int)UpgradeType.NEXTGENWINGMAN || PlaneCollection.i.stats[menu.currentIndex].upgradeSlot2 == (int)UpgradeType.NEXTGENWINGMAN){
            wingmanUpgrades[2].transform.gameObject.SetActive(true);
            wingmanUpgrades[3].transform.gameObject.SetActive(true);
            if( PlaneCollection.i.stats[menu.currentIndex].hunterUpgrade2 != 0){
                wingmanUpgrades[2].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[menu.currentIndex].hunterUpgrade2 - 38]; 
            }
            else{
                wingmanUpgrades[2].sprite = SpriteManager.i.upgradeIcons[0];
            }
            if( PlaneCollection.i.stats[menu.currentIndex].shieldUpgrade2 != 0){
                wingmanUpgrades[3].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[menu.currentIndex].shieldUpgrade2 - 38]; 
            }
            else{
                wingmanUpgrades[3].sprite = SpriteManager.i.upgradeIcons[0];
            }
        }
        else{
            wingmanUpgrades[2].transform.gameObject.SetActive(false);
            wingmanUpgrades[3].transform.gameObject.SetActive(false);
        }
    }

    public void LoadUpgrades(){
        upgrade1 = PlaneCollection.i.stats[menu.currentIndex].upgradeSlot1; 
        upgrade2 = PlaneCollection.i.stats[menu.currentIndex].upgradeSlot2; 

        SetUpgradeImages();
        CheckNavigationButtons();
    }

    public void SaveUpgrades(){
        PlaneCollection.i.stats[menu.currentIndex].upgradeSlot1 = upgrade1; 
        PlaneCollection.i.stats[menu.currentIndex].upgradeSlot2 = upgrade2; 

    }

    public void Select(int index){
        tempIndex = index; 
    }

    public void Equip(int slot){

        // An upgrade needing no extra slot fills only the chosen slot. For example, if slot two
        // holds an upgrade with a nonzero upgradeSlotsNeeded entry and a small upgrade goes into
        // slot one, slot two is reset to 0 and its icon redrawn. The same happens when both slots
        // would hold the same upgrade.
        if(upgradeSlotsNeeded[tempIndex] == 0){
            if(slot == 1){
                EquipInSlotOne();
                if(upgrade1 == upgrade2){
                    upgrade2  = 0;
                    upgrades[1].sprite = SpriteManager.i.upgradeIcons[upgrade2];
                }
                if(upgradeSlotsNeeded[upgrade2] != 0){
                    upgrade2 = 0; 
                    upgrades[1].sprite = SpriteManager.i.upgradeIcons[upgrade2];

                }
            }
            else{
                EquipInSlotTwo();
                if(upgrade2 == upgrade1){
                    upgrade1  = 0;
                    upgrades[0].sprite = SpriteManager.i.upgradeIcons[upgrade1];
                }
                if(upgradeSlotsNeeded[upgrade1] != 0){
                    upgrade1 = 0; 
                    upgrades[0].sprite = SpriteManager.i.upgradeIcons[upgrade1];
                }
            }
        }
        else{
            // Upgrades with a nonzero entry take both slots, replacing whatever was there.
            EquipInBothSlots();
        }

        // Every equip is written to PlaneCollection at once, not only on exit.
        SaveUpgrades();
    }

    public void EquipInSlotOne(){
        upgrade1 = tempIndex;
        upgrades[0].sprite = SpriteManager.i.upgradeIcons[upgrade1];
    }
    public void EquipInSlotTwo(){
        upgrade2 = tempIndex;
        upgrades[1].sprite = SpriteManager.i.upgradeIcons[upgrade2];
    }
    public void EquipInBothSlots(){
        EquipInSlotOne();
        EquipInSlotTwo();
    }

    public void SetButtonNavigation(){
        int index = 0; 
        foreach(Button upgradeButton in activeButtons){
            // Navigation is a struct, so each change is made on a copy that is assigned back
            // below. Without that assignment nothing would change.
            Navigation newNav = upgradeButton.GetComponent<Selectable>().navigation;

            // Buttons form a vertical chain in list order, with the back button past both ends and
            // on both sides.
            if(index != (activeButtons.Count -1)){
                newNav.selectOnDown = activeButtons[index+1].GetComponent<Selectable>();
            }
            else{
                newNav.selectOnDown = backButton.GetComponent<Selectable>();
            }
            if(index!= 0){
                newNav.selectOnUp = activeButtons[index-1].GetComponent<Selectable>();
            }
            else{
                newNav.selectOnUp = backButton.GetComponent<Selectable>();
            }

            Selectable backButtonSelectable = backButton.GetComponent<Selectable>();

            newNav.selectOnRight = backButtonSelectable;
            newNav.selectOnLeft = backButtonSelectable;
            upgradeButton.GetComponent<Selectable>().navigation = newNav;

            index++;
        }
        Navigation backNav = backButton.GetComponent<Selectable>().navigation;

        // Down from the back button goes to the first active button, and up goes to the last. This
        // needs activeButtons to be non-empty.
        backNav.selectOnDown = activeButtons[0].GetComponent<Selectable>();
        backNav.selectOnUp = activeButtons[activeButtons.Count-1].GetComponent<Selectable>();
        backButton.GetComponent<Selectable>().navigation = backNav;

    }

    /// <summary>
    /// index starts at 1. Upgrade number index is checked in the unlock table, while its button and
    /// slot sit at index-1, so upgrade 0, the cleared value, has no button.
    /// </summary>
    public void SetNavigationButton(int index){
        if(ContentManager.i.loadedData.isUpgradeUnlocked[index].isUnlocked){
            upgradeButtons[index-1].interactable = true;
            activeButtons.Add(upgradeButtons[index-1]);
            slots[index - 1].SetActive(true);
        }
        else{
            upgradeButtons[index-1].interactable = false;
            slots[index-1].SetActive(false);
        }
    }

    public void CheckNavigationButtons(){
        for(int i = 1; i <= upgradeButtons.Length; i++){
            SetNavigationButton(i);
        }
        // Focus goes to the first unlocked upgrade. With none unlocked it goes to the back button,
        // and the navigation setup that needs a button is skipped.
        if(activeButtons.Count != 0){

            SetButtonNavigation();
            EventSystem.current.SetSelectedGameObject(activeButtons[0].gameObject);
        }
        else{
            EventSystem.current.SetSelectedGameObject(backButton);
        }
    }

    public override void Update(){
        base.Update();
    }

    /// <summary>
    /// Disabling the page by any route runs the same exit work, so the slots are saved even without
    /// the back button.
    /// </summary>
    public void OnDisable(){
        ExitPage();
    }

    public void ExitPage(){
        mouseBlocker.SetActive(false);
        Cursor.visible = true;
        SaveUpgrades();
        if(menu.model){
            menu.model.SetActive(true);
        }
        menu.SetUpgradeImages();
        menu.DisableSubMenu(gameObject);
        EventSystem.current.SetSelectedGameObject(menu.UpgradesButton);
    }
}
