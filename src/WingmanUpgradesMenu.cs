/*
 * Lets the player assign wingman upgrades to the plane currently chosen in the PlanesMenu and
 * shows the resulting icons. On Start it copies that plane's four wingman slot values from
 * PlaneCollection into local fields, refreshes the icons and builds controller navigation over the
 * unlocked upgrade buttons. Equipping takes two calls: Select stores an upgrade index, then one of
 * the four Equip methods puts it in a slot, writes all four slots back and redraws. Leaving the
 * page, including by being disabled, saves again and hands focus back to the parent menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WingmanUpgradesMenu : Menu
{
    private Rewired.Player p;
    public MenuManager manager;
    public PlanesMenu menu;

    /// <summary>
    /// Local copies of the plane's wingman slots, where 0 means empty. SaveUpgrades writes all four
    /// back at once, so they must be loaded first or they overwrite the stored values.
    /// </summary>
    private int hunterUpgrade1;
    private int hunterUpgrade2;
    private int shieldUpgrade1;
    private int shieldUpgrade2;

    /// <summary>
    /// Pending upgrade set by Select and read by the Equip methods. It is not reset after
    /// equipping, so a second Equip call reuses the same value.
    /// </summary>
    private int tempIndex;

    public UnityEngine.UI.Button[] upgradeButtons;
    public UnityEngine.UI.Button[] unlockButton;
    public GameObject[] slots;
    public UnityEngine.UI.Image[] weaponUpgrades;
    public UnityEngine.UI.Image[] upgrades;
    public UnityEngine.UI.Image[] wingmanUpgrades;
    public GameObject mouseBlocker;

    /// <summary>
    /// Unlocked upgrade buttons in button order, used to chain up and down navigation. Start
    /// replaces it with an empty list before LoadUpgrades fills it.
    /// </summary>
    protected List<UnityEngine.GameObject> activeButtons = new List<GameObject>();

    private Vector3 mpos;
    public ScrollRect scrollRect;
    public RectTransform contentPanel;
    public GameObject backButton;

    public void Start()
    {
        p = Rewired.ReInput.players.GetPlayer(0);
        activeButtons = new List<GameObject>();
        LoadUpgrades();
    }

    public void SetUpgradeImages()
    {
        upgrades[0].sprite = SpriteManager.i.upgradeIcons[PlaneCollection.i.stats[menu.currentIndex].upgradeSlot1];
        upgrades[1].sprite = SpriteManager.i.upgradeIcons[PlaneCollection.i.stats[menu.currentIndex].upgradeSlot2];
        weaponUpgrades[0].sprite = SpriteManager.i.weaponIcons[PlaneCollection.i.stats[menu.currentIndex].selectedWeapon];
        
        // The second weapon icon is shown only when either upgrade slot holds DUALWEAPONRY.
        if(PlaneCollection.i.stats[menu.currentIndex].upgradeSlot1 == (int)UpgradeType.DUALWEAPONRY || PlaneCollection.i.stats[menu.currentIndex].upgradeSlot2 == (int)UpgradeType.DUALWEAPONRY)
        {
            weaponUpgrades[1].gameObject.transform.gameObject.SetActive(true);
            weaponUpgrades[1].sprite = SpriteManager.i.weaponIcons[PlaneCollection.i.stats[menu.currentIndex].secondaryWeapon];
        }
        else
        {
            weaponUpgrades[1].gameObject.transform.gameObject.SetActive(false);
        }


        // Stored wingman values are offset by 38 from their wingmanIcons index, so a stored 40
        // shows wingmanIcons[2]. A 0 counts as empty and shows upgradeIcons[0] instead.
        if (PlaneCollection.i.stats[menu.currentIndex].hunterUpgrade1 != 0)
        {
            wingmanUpgrades[0].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[menu.currentIndex].hunterUpgrade1 - 38];
        }
        else
        {
            wingmanUpgrades[0].sprite = SpriteManager.i.upgradeIcons[0];
        }

        if (PlaneCollection.i.stats[menu.currentIndex].shieldUpgrade1 != 0)
        {
            wingmanUpgrades[1].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[menu.currentIndex].shieldUpgrade1 - 38];
        }
        else
        {
            wingmanUpgrades[1].sprite = SpriteManager.i.upgradeIcons[0];
        }

        // The second hunter and shield icons appear only when either slot holds NEXTGENWINGMAN.
        // Otherwise they are hidden, but their stored values stay unchanged.
        if (PlaneCollection.i.stats[menu.currentIndex].upgradeSlot1 == (int)UpgradeType.NEXTGENWINGMAN || PlaneCollection.i.stats[menu.currentIndex].upgradeSlot2 == (int)UpgradeType.NEXTGENWINGMAN)
        {
            wingmanUpgrades[2].gameObject.transform.gameObject.SetActive(true);
            wingmanUpgrades[3].gameObject.transform.gameObject.SetActive(true);
            if (PlaneCollection.i.stats[menu.currentIndex].hunterUpgrade2 != 0)
            {
                wingmanUpgrades[2].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[menu.currentIndex].hunterUpgrade2 - 38];
            }
            else
            {
                wingmanUpgrades[2].sprite = SpriteManager.i.upgradeIcons[0];
            }

            if (PlaneCollection.i.stats[menu.currentIndex].shieldUpgrade2 != 0)
            {
                wingmanUpgrades[3].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[menu.currentIndex].shieldUpgrade2 - 38];
            }
            else
            {
                wingmanUpgrades[3].sprite = SpriteManager.i.upgradeIcons[0];
            }
        }
        else
        {
            wingmanUpgrades[2].gameObject.transform.gameObject.SetActive(false);
            wingmanUpgrades[3].gameObject.transform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fields must be loaded before the icons and navigation are built, because both read the
    /// current plane's state.
    /// </summary>
    public void LoadUpgrades()
    {
        hunterUpgrade1 = PlaneCollection.i.stats[menu.currentIndex].hunterUpgrade1;
        hunterUpgrade2 = PlaneCollection.i.stats[menu.currentIndex].hunterUpgrade2;
        shieldUpgrade1 = PlaneCollection.i.stats[menu.currentIndex].shieldUpgrade1;
        shieldUpgrade2 = PlaneCollection.i.stats[menu.currentIndex].shieldUpgrade2;
        SetUpgradeImages();
        CheckNavigationButtons();
    }

    public void SaveUpgrades()
    {
        PlaneCollection.i.stats[menu.currentIndex].hunterUpgrade1 = hunterUpgrade1;
        PlaneCollection.i.stats[menu.currentIndex].hunterUpgrade2 = hunterUpgrade2;
        PlaneCollection.i.stats[menu.currentIndex].shieldUpgrade1 = shieldUpgrade1;
        PlaneCollection.i.stats[menu.currentIndex].shieldUpgrade2 = shieldUpgrade2;
    }

    public void Select(int index)
    {
        tempIndex = index;
    }

    /// <summary>
    /// Each Equip call saves at once, so the choice is already in PlaneCollection before the page
    /// is exited.
    /// </summary>
    public void HunterEquipInSlotOne()
    {
        hunterUpgrade1 = tempIndex;
        SaveUpgrades();
        SetUpgradeImages();
    }

    public void HunterEquipInSlotTwo()
    {
        hunterUpgrade2 = tempIndex;
        SaveUpgrades();
        SetUpgradeImages();
    }

    public void ShieldEquipInSlotOne()
    {
        shieldUpgrade1 = tempIndex;
        SaveUpgrades();
        SetUpgradeImages();
    }

    public void ShieldEquipInSlotTwo()
    {
        shieldUpgrade2 = tempIndex;
        SaveUpgrades();
        SetUpgradeImages();
    }

    /// <summary>
    /// Builds a vertical ring in which back leads to the first button, each button leads to the
    /// next, and the last leads to back. Left and right always go to back. For buttons A and B:
    /// back, A, B, back. The list must not be empty because activeButtons[0] is read;
    /// CheckNavigationButtons checks this first.
    /// </summary>
    public void SetButtonNavigation()
    {
        int i = 0;
        foreach(GameObject b in activeButtons)
        {
            Navigation nav = b.GetComponent<Selectable>().navigation;
            if (i != activeButtons.Count - 1)
            {
                nav.selectOnDown = activeButtons[i + 1].GetComponent<Selectable>();
            }
            else
            {
                nav.selectOnDown = backButton.GetComponent<Selectable>();
            }

            if (i != 0)
            {
                nav.selectOnUp = activeButtons[i - 1].GetComponent<Selectable>();
            }
            else
            {
                nav.selectOnUp = backButton.GetComponent<Selectable>();
            }

            Selectable back = backButton.GetComponent<Selectable>();
            nav.selectOnRight = back;
            nav.selectOnLeft = back;

            // Navigation is a struct, so the edited copy has to be assigned back to take effect.
            b.GetComponent<Selectable>().navigation = nav;
            i++;
        }

        Navigation backNav = backButton.GetComponent<Selectable>().navigation;
        backNav.selectOnDown = activeButtons[0].GetComponent<Selectable>();
        backNav.selectOnUp = activeButtons[activeButtons.Count - 1].GetComponent<Selectable>();
        backButton.GetComponent<Selectable>().navigation = backNav;
    }

    /// <summary>
    /// An unlocked button becomes interactable and joins activeButtons, and its slots entry shows
    /// only with NEXTGENWINGMAN. A locked button has the parent of its slots entry hidden, which
    /// removes the whole row.
    /// </summary>
    public void SetNavigationButton(int index)
    {
        if(ContentManager.i.loadedData.isWingmanUpgradeUnlocked[index].isUnlocked)
        {
            upgradeButtons[index].interactable = true;
            activeButtons.Add(upgradeButtons[index].gameObject);

            if (PlaneCollection.i.stats[menu.currentIndex].upgradeSlot1 != (int)UpgradeType.NEXTGENWINGMAN && 
                PlaneCollection.i.stats[menu.currentIndex].upgradeSlot2 != (int)UpgradeType.NEXTGENWINGMAN)
            {
                slots[index].SetActive(false);
            }
            else
            {
                slots[index].SetActive(true);
            }
        }
        else
        {
            upgradeButtons[index].interactable = false;
            slots[index].gameObject.transform.parent.gameObject.SetActive(false);
        }
    }

    public void CheckNavigationButtons()
    {
        for(int i = 0; i < upgradeButtons.Length; i++)
        {
            SetNavigationButton(i);
        }

        // Focus goes to the first unlocked button, or to the back button when none are unlocked.
        if(activeButtons.Count != 0)
        {
            SetButtonNavigation();
            EventSystem.current.SetSelectedGameObject(activeButtons[0].gameObject);
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(backButton);
        }
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Disabling the object runs the full exit, so the save and focus handoff also happen when the
    /// page is closed from elsewhere.
    /// </summary>
    public void OnDisable()
    {
        ExitPage();
    }

    public void ExitPage()
    {
        SaveUpgrades();

        // A missing or destroyed model tests false through Unity's Object bool conversion, so it
        // is skipped.
        if (menu.model)
        {
            menu.model.SetActive(true);
        }

        // Runs after SaveUpgrades so the parent's icons reflect the new wingman choices.
        menu.SetUpgradeImages();
        menu.DisableSubMenu(gameObject);
        EventSystem.current.SetSelectedGameObject(menu.WingmenButton);
    }
}
