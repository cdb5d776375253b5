/*
 * Lets the player choose the primary weapon and, with dual weaponry, the secondary weapon of the
 * plane at menu.currentIndex in PlaneCollection. Start copies both weapon values into fields,
 * draws the plane's upgrade, weapon and wingman icons, and enables a button per unlocked weapon
 * with controller navigation between them. A button calls Select, then EquipInSlotOne or
 * EquipInSlotTwo stores that weapon and redraws its icon. The values reach PlaneCollection only in
 * SaveWeapons, which ExitPage calls, and ExitPage also runs whenever the page is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic; 

using UnityEngine.EventSystems;
using Rewired; 

public class WeaponUpgradeMenu : Menu {
    Player p;
    public MenuManager manager;
    public PlanesMenu menu;
    /// <summary>
    /// selectedWeapon and secondaryWeapon hold the edits until SaveWeapons. tempIndex is the weapon
    /// last passed to Select.
    /// </summary>
    int  tempIndex, selectedWeapon, secondaryWeapon;

    /// <summary>
    /// The equip methods take slot icons from this array, while SetUpgradeImages uses
    /// SpriteManager's weapon icons. Both are indexed by weapon number.
    /// </summary>
    public Sprite[] weaponImgs; 
    public Button[] weaponButtons;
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
    /// Game objects of unlocked weapon buttons, appended by CheckNavigationButtons and only emptied
    /// in Start.
    /// </summary>
    protected List<GameObject> activeButtons = new List<GameObject>();


    private void Start()
    {
        p = ReInput.players.GetPlayer(0);


        activeButtons = new List<GameObject>();
        LoadWeapons();
    }


    public void SnapTo (RectTransform target) {
        Canvas.ForceUpdateCanvases();

        // Moves the content so the target sits near the top of the scroll view. For example,
        // content at local y 0 and a 50 tall target at y -300 give an anchored y of 350.
        var offsetPosition = (Vector2)scrollRect.transform.InverseTransformPoint(contentPanel.position) -
        (Vector2)scrollRect.transform.InverseTransformPoint(target.position);

        contentPanel.anchoredPosition = new Vector2(contentPanel.anchoredPosition.x, offsetPosition.y + target.rect.height);
   
    }


    public void SetUpgradeImages(){
        upgrades[0].sprite = SpriteManager.i.upgradeIcons[PlaneCollection.i.stats[menu.currentIndex].upgradeSlot1]; 
        upgrades[1].sprite = SpriteManager.i.upgradeIcons[PlaneCollection.i.stats[menu.currentIndex].upgradeSlot2]; 
        weaponUpgrades[0].sprite = SpriteManager.i.weaponIcons[PlaneCollection.i.stats[menu.currentIndex].selectedWeapon];

        // The secondary weapon icon is shown only while one of the two upgrade slots holds
        // DUALWEAPONRY.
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

        // The second hunter and shield icons appear only when a slot holds NEXTGENWINGMAN.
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

    public void LoadWeapons(){
        selectedWeapon = PlaneCollection.i.stats[menu.currentIndex].selectedWeapon; 
        secondaryWeapon = PlaneCollection.i.stats[menu.currentIndex].secondaryWeapon; 
        SetUpgradeImages();
        CheckNavigationButtons();
    }

    public void SaveWeapons(){
        PlaneCollection.i.stats[menu.currentIndex].selectedWeapon = selectedWeapon; 
        PlaneCollection.i.stats[menu.currentIndex].secondaryWeapon = secondaryWeapon; 
    }

    public void Select(int index){
        tempIndex = index; 
    }

    public void EquipInSlotOne(){
        selectedWeapon = tempIndex;
        weaponUpgrades[0].sprite = weaponImgs[selectedWeapon];
    }
    public void EquipInSlotTwo(){
        secondaryWeapon = tempIndex;
        weaponUpgrades[1].sprite = weaponImgs[secondaryWeapon];
    }

    public void SetButtonNavigation(){
        int index = 0; 
        foreach(GameObject weaponButton in activeButtons){
            // Navigation is a struct, so the copy is edited and assigned back at the end of the
            // loop.
            Navigation newNav = weaponButton.GetComponent<Selectable>().navigation;

            // Buttons chain vertically in list order, with the back button past both ends and on
            // both sides.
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
            weaponButton.GetComponent<Selectable>().navigation = newNav;

            index++;
        }
        Navigation backNav = backButton.GetComponent<Selectable>().navigation;

        // Down from the back button reaches the first weapon and up reaches the last. This needs
        // activeButtons to be non-empty, which CheckNavigationButtons ensures.
        backNav.selectOnDown = activeButtons[0].GetComponent<Selectable>();
        backNav.selectOnUp = activeButtons[activeButtons.Count-1].GetComponent<Selectable>();
        backButton.GetComponent<Selectable>().navigation = backNav;
    }


    /// <summary>
    /// Unlike the upgrade page, index is zero-based here and addresses the unlock table, the button
    /// and the slot alike.
    /// </summary>
    public void SetNavigationButton(int index){
        if(ContentManager.i.loadedData.isWeaponUnlocked[index].isUnlocked){
            weaponButtons[index].interactable = true;
            activeButtons.Add(weaponButtons[index].gameObject);

            // The slot on an unlocked button is visible only while dual weaponry is equipped.
            if(PlaneCollection.i.stats[menu.currentIndex].upgradeSlot1 != (int)UpgradeType.DUALWEAPONRY && PlaneCollection.i.stats[menu.currentIndex].upgradeSlot2 != (int)UpgradeType.DUALWEAPONRY){
                slots[index].SetActive(false);
            }
            else{
                slots[index].SetActive(true);
            }
        }
        else{
            weaponButtons[index].interactable = false;
            // A locked weapon hides the parent of its slot object, not just the slot.
            slots[index].gameObject.transform.parent.gameObject.SetActive(false);
        }
    }

    public void OnDisable(){
        ExitPage();
    }

    public override void Update(){
        base.Update();
    }

    public void CheckNavigationButtons(){
        for(int i = 0; i < weaponButtons.Length; i++){
            SetNavigationButton(i);
        }
        // With no unlocked weapons, focus falls back to the back button and the navigation setup
        // is skipped.
        if(activeButtons.Count != 0){

            SetButtonNavigation();
            EventSystem.current.SetSelectedGameObject(activeButtons[0].gameObject);
        }
        else{
            EventSystem.current.SetSelectedGameObject(backButton);
        }
    }

    public void ExitPage(){
        // Weapons are saved before the parent menu refreshes its icons and takes focus on its
        // weapons button.
        SaveWeapons();
        if(menu.model){
            menu.model.SetActive(true);
        }
        menu.SetUpgradeImages();
        menu.DisableSubMenu(gameObject);
        EventSystem.current.SetSelectedGameObject(menu.WeaponsButton);

    }




}
