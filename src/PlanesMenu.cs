/*
 * Runs the hangar screen. It reads the saved preset, shows that plane's model, stat bars and
 * upgrade, weapon and wingman icons, lets the player step through unlocked planes and skins, and
 * writes the loadout back to the save. currentIndex is the shared state: every selector changes it
 * and then calls UpdateStats, which redraws everything from PlaneCollection.i.stats[currentIndex].
 * LoadPlane must run when the screen opens, because it seeds currentIndex and currentSlot from the
 * save. Update gates input on the animator state and on currentsubMenu, and leaving through
 * ReturnToMainMenu saves before the main menu is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class PlanesMenu : Menu
{
    Player p;

    public MenuManager manager;
    public HangarMainMenu mainMenu;

    public Slider[] maxStats;
    public Slider[] selectedStats;

    public Text[] statNumber;

    public GameObject planePrefab;

    PlaneType _type;
    public GameObject model;
    public Transform[] modelPos;

    public Image planeName;
    public Text slotName;

    public Image[] upgrades;
    public Image[] weaponUpgrades;
    public Image[] wingmanUpgrades;

    /// <summary>
    /// Index into PlaneCollection.i.stats of the plane on show. LoadPlane seeds it from
    /// save.selectedPreset, and SetPlane, SetFavorite and the Prev/Next methods change it.
    /// </summary>
    [HideInInspector]
    public int currentIndex = 0;

    /// <summary>
    /// Copied from save.selectedPlane in LoadPlane.
    /// </summary>
    [HideInInspector]
    public int currentSlot;

    /// <summary>
    /// One toggle per stats entry, matched by index; SetupToggleGroup makes only unlocked ones
    /// interactable.
    /// </summary>
    public Toggle[] planeToggles;

    public Image prevButton;
    public Image nextButton;

    /// <summary>
    /// The single open submenu, or null. While it is set, PrevItem and NextItem are ignored and
    /// cancel closes the submenu instead of leaving the screen.
    /// </summary>
    GameObject currentsubMenu;
    public GameObject backButton;
    public GameObject button;

    public GameObject[] blueprintTitles;

    public GameObject WeaponsButton;
    public GameObject UpgradesButton;
    public GameObject WingmenButton;

    public GameObject weaponsPage;

    // Start is called before the first frame update
    public void Start()
    {
        p = ReInput.players.GetPlayer(0);
        if (model != null)
            model.SetActive(false);
    }

    /// <summary>
    /// Entry point when the hangar opens. It restores the saved preset and slot and rebuilds every
    /// display, which creates a fresh model. It then hides that model and reveals it after a delay,
    /// and syncs the toggles.
    /// </summary>
    public void LoadPlane()
    {
        currentIndex = SaveDataManager.i.save.selectedPreset;
        currentSlot = SaveDataManager.i.save.selectedPlane;

        UpdateStats();

        StartCoroutine(ShowPlaneDelayed());
        
        SetupToggleGroup();
    }

    /// <summary>
    /// Hides the model, waits 0.5 seconds of scaled time, then shows it again. Both steps test
    /// model against null. If SaveAndExit destroys the model in the meantime, Unity's null check
    /// treats it as null and nothing is shown.
    /// </summary>
    public IEnumerator ShowPlaneDelayed()
    {
        if (model != null)
        {
            model.SetActive(false);
        }

        yield return new WaitForSeconds(0.5f);

        if (model != null)
        {
            model.SetActive(true);
        }
    }

    /// <summary>
    /// Clears every toggle and makes it non-interactable. It then re-enables toggles whose plane
    /// has a level above 0, and turns on the one whose index equals the current entry's type value.
    /// Example: if the current entry's type value is 2, only toggle 2 ends up on, provided entry 2
    /// is unlocked.
    /// </summary>
    public void SetupToggleGroup()
    {
        //Setup the toggle group
        for (int i = 0; i < planeToggles.Length; i++)
        {
            planeToggles[i].isOn = false;
            planeToggles[i].interactable = false;
            if (PlaneCollection.i.stats[i].level > 0)
            {
                planeToggles[i].interactable = true;
                if ((int)PlaneCollection.i.stats[currentIndex].type == i)
                    planeToggles[i].isOn = true;
            }
        }
    }

    /// <summary>
    /// Destroys the old model and loads a menu prefab from Resources by the plane type's name, for
    /// example PlayerPlanes/_MainMenu/&lt;type&gt;_Menu. The copy is placed at modelPos[0]'s local
    /// origin.
    /// </summary>
    public void SetFavoritePlaneModel()
    {
        PlaneType type = PlaneCollection.i.stats[currentIndex].type;

        if (model != null)
            Destroy(model);

        GameObject prefab = (GameObject)Resources.Load("PlayerPlanes/_MainMenu/" + type.ToString() + "_Menu", typeof(GameObject));
        model = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        model.name = "Plane";

        // The prefab's own scale is saved and restored so that reparenting under modelPos[0] does
        // not change the model's size.
        Vector3 size = model.transform.localScale;
        model.transform.SetParent(modelPos[0]);
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = size;
    }

    /// <summary>
    /// Selects the next unlocked plane (level 1 or more) through SetPlane and turns on its toggle.
    /// From the last stats entry it wraps around and takes the first unlocked entry from index 0.
    /// Otherwise it scans upward from the entry after the current one and stops at the first match.
    /// </summary>
    public void NextFavorite()
    {
        if (currentIndex == PlaneCollection.i.stats.Count - 1)
        {
            for (int i = 0; i <= System.Enum.GetNames(typeof(PlaneType)).Length - 1; i++)
            {
                if (PlaneCollection.i.stats[i].level >= 1)
                {
                    SetPlane(i);
                    planeToggles[i].isOn = true;
                    return;
                }
            }
        }
        for (int i = currentIndex + 1; i <= System.Enum.GetNames(typeof(PlaneType)).Length - 2; i++)
        {
            if (PlaneCollection.i.stats[i].level >= 1)
            {
                SetPlane(i);
                planeToggles[i].isOn = true;
                return;
            }
        }
    }

    /// <summary>
    /// Cycles the current plane's selected skin among the owned values 0 to 3. It first looks for
    /// an owned skin above the selected one, then wraps to the lowest owned skin, and rebuilds the
    /// model. Example: with skin 1 selected and skins {0, 3} owned it picks 3; with 3 selected it
    /// wraps to 0. If no skin is owned, it only writes a log line.
    /// </summary>
    public void ToggleSkins()
    {
        for (int j = (int)PlaneCollection.i.stats[currentIndex].selectedTheme + 1; j < 4; j++)
        {
            if (PlaneCollection.i.stats[currentIndex].skins.Contains((Skin)j))
            {
                PlaneCollection.i.stats[currentIndex].selectedTheme = (Skin)j;
                SetFavoritePlaneModel();
                return;
            }
        }
        for (int i = 0; i < 4; i++)
        {
            if (PlaneCollection.i.stats[currentIndex].skins.Contains((Skin)i))
            {
                PlaneCollection.i.stats[currentIndex].selectedTheme = (Skin)i;
                SetFavoritePlaneModel();
                return;
            }
        }
        Debug.Log("No Skin");
    }

    /// <summary>
    /// Mirror of NextFavorite. From index 0 it searches downward from the last stats entry;
    /// otherwise it takes the nearest unlocked entry below the current one.
    /// </summary>
    public void PrevFavorite()
    {
        if (currentIndex == 0)
        {
            for (int i = PlaneCollection.i.stats.Count - 1; i <= System.Enum.GetNames(typeof(PlaneType)).Length - 1; i--)
            {
                if (PlaneCollection.i.stats[i].level >= 1)
                {
                    SetPlane(i);
                    planeToggles[i].isOn = true;
                    return;
                }
            }
        }
        for (int i = currentIndex - 1; i >= 0; i--)
        {
            if (PlaneCollection.i.stats[i].level >= 1)
            {
                SetPlane(i);
                planeToggles[i].isOn = true;
                return;
            }
        }
    }

    public void ReversePilot()
    {
        UpdateStats();
        SetupToggleGroup();
    }

    /// <summary>
    /// Sets the index directly, clamped to 0 to 4, and redraws. Unlike SetPlane, it does not inform
    /// PlaneCollection or the save object.
    /// </summary>
    public void SetFavorite(int index)
    {
        currentIndex = index;
        currentIndex = Mathf.Clamp(currentIndex, 0, 4);

        UpdateStats();
    }

    /// <summary>
    /// Returns at once if val is already current. Otherwise it clamps val to the stats range, tells
    /// PlaneCollection, and records the index as the save's selectedPreset in memory; Equip is what
    /// calls SaveData. It then shows the blueprint title for the plane's level and redraws.
    /// </summary>
    public void SetPlane(int val)
    {
        if (currentIndex == val)
            return;

        currentIndex = val;
        currentIndex = Mathf.Clamp(currentIndex, 0, PlaneCollection.i.stats.Count - 1);

        PlaneCollection.i.SetPlane(currentIndex);
        SaveDataManager.i.save.selectedPreset = currentIndex;

        SetBlueprintTitle(PlaneCollection.i.stats[currentIndex].level);

        UpdateStats();
    }

    /// <summary>
    /// Redraws every part of the screen from the current entry. SetFavoritePlaneModel destroys and
    /// rebuilds the 3D model, so every refresh reloads the prefab.
    /// </summary>
    public void UpdateStats()
    {
        SetUpgradeImages();
        SetFavoriteNames();
        SetFavoritePlaneModel();
        SetButtons();

        SetMaxFavoriteStats();
        SetStats();
    }

    /// <summary>
    /// Background bars show the plane type's default stats from PlaneDefaults divided by 150.
    /// Example: a default armor of 90 gives a bar value of 0.6.
    /// </summary>
    public void SetMaxFavoriteStats()
    {
        maxStats[0].value = PlaneDefaults.i.defaultPlaneStats[(int)PlaneCollection.i.stats[currentIndex].type].armor / 150f;
        maxStats[1].value = PlaneDefaults.i.defaultPlaneStats[(int)PlaneCollection.i.stats[currentIndex].type].speed / 150f;
        maxStats[2].value = PlaneDefaults.i.defaultPlaneStats[(int)PlaneCollection.i.stats[currentIndex].type].damage / 150f;
        maxStats[3].value = PlaneDefaults.i.defaultPlaneStats[(int)PlaneCollection.i.stats[currentIndex].type].tech / 150f;
        maxStats[4].value = PlaneDefaults.i.defaultPlaneStats[(int)PlaneCollection.i.stats[currentIndex].type].special / 150f;
        maxStats[5].value = PlaneDefaults.i.defaultPlaneStats[(int)PlaneCollection.i.stats[currentIndex].type].wings / 150f;
    }

    /// <summary>
    /// Foreground bars use the same divide-by-150 scale, so they line up against the bars from
    /// SetMaxFavoriteStats. The labels print the raw stat with at least two digits, so 7 shows as
    /// 07.
    /// </summary>
    public void SetStats()
    {
        selectedStats[0].value = (PlaneCollection.i.stats[currentIndex].armor) / 150f;
        selectedStats[1].value = (PlaneCollection.i.stats[currentIndex].speed) / 150f;
        selectedStats[2].value = (PlaneCollection.i.stats[currentIndex].damage) / 150f;
        selectedStats[3].value = (PlaneCollection.i.stats[currentIndex].tech) / 150f;
        selectedStats[4].value = (PlaneCollection.i.stats[currentIndex].special) / 150f;
        selectedStats[5].value = (PlaneCollection.i.stats[currentIndex].wings) / 150f;

        statNumber[0].text = (PlaneCollection.i.stats[currentIndex].armor).ToString("00");
        statNumber[1].text = (PlaneCollection.i.stats[currentIndex].speed).ToString("00");
        statNumber[2].text = (PlaneCollection.i.stats[currentIndex].damage).ToString("00");
        statNumber[3].text = (PlaneCollection.i.stats[currentIndex].tech).ToString("00");
        statNumber[4].text = (PlaneCollection.i.stats[currentIndex].special).ToString("00");
        statNumber[5].text = (PlaneCollection.i.stats[currentIndex].wings).ToString("00");
    }

    /// <summary>
    /// The name sprite is looked up by type value, so SpriteManager.i.planeNames must follow the
    /// PlaneType order.
    /// </summary>
    public void SetFavoriteNames()
    {
        //Set Names
        planeName.sprite = SpriteManager.i.planeNames[(int)PlaneCollection.i.stats[currentIndex].type];
    }

    /// <summary>
    /// Gives the next and previous buttons the icon of the nearest unlocked plane on each side of
    /// currentIndex. Each search stops at the first entry with level 1 or more.
    /// </summary>
    public void SetButtons()
    {
        for (int i = currentIndex + 1; i < System.Enum.GetNames(typeof(PlaneType)).Length - 2; i++)
        {
            if (i != System.Enum.GetNames(typeof(Characters)).Length - 2 && PlaneCollection.i.stats[i].level >= 1)
            {
                nextButton.gameObject.SetActive(true);
                nextButton.sprite = SpriteManager.i.planeIcons[(int)PlaneCollection.i.stats[i].type];
                break;
            }
        }
        for (int i = currentIndex - 1; i >= 0; i--)
        {
            if (PlaneCollection.i.stats[i].level >= 1)
            {
                prevButton.gameObject.SetActive(true);
                prevButton.sprite = SpriteManager.i.planeIcons[(int)PlaneCollection.i.stats[i].type];
                break;
            }
        }
    }

    /// <summary>
    /// Sets the two slotted-upgrade icons and the primary weapon icon. An upgrade slot holding 7
    /// reveals the secondary weapon icon. A slot holding 24 reveals the second pair of wingman
    /// icons; otherwise both are hidden.
    /// </summary>
    public void SetUpgradeImages()
    {
        upgrades[0].sprite = SpriteManager.i.upgradeIcons[PlaneCollection.i.stats[currentIndex].upgradeSlot1];
        upgrades[1].sprite = SpriteManager.i.upgradeIcons[PlaneCollection.i.stats[currentIndex].upgradeSlot2];

        weaponUpgrades[0].sprite = SpriteManager.i.weaponIcons[PlaneCollection.i.stats[currentIndex].selectedWeapon];

        if (PlaneCollection.i.stats[currentIndex].upgradeSlot1 == (int)UpgradeType.DUALWEAPONRY || PlaneCollection.i.stats[currentIndex].upgradeSlot2 == (int)UpgradeType.DUALWEAPONRY)
        {
            weaponUpgrades[1].transform.gameObject.SetActive(true);
            weaponUpgrades[1].sprite = SpriteManager.i.weaponIcons[PlaneCollection.i.stats[currentIndex].secondaryWeapon];
        }
        else
            weaponUpgrades[1].transform.gameObject.SetActive(false);

        // A wingman upgrade of 0 shows upgradeIcons[0]. Any other value indexes wingmanIcons at
        // value minus 38, so 40 picks wingmanIcons[2].
        if (PlaneCollection.i.stats[currentIndex].hunterUpgrade1 != 0)
            wingmanUpgrades[0].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[currentIndex].hunterUpgrade1 - 38];
        else
            wingmanUpgrades[0].sprite = SpriteManager.i.upgradeIcons[0];

        if (PlaneCollection.i.stats[currentIndex].shieldUpgrade1 != 0)
            wingmanUpgrades[1].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[currentIndex].shieldUpgrade1 - 38];
        else
            wingmanUpgrades[1].sprite = SpriteManager.i.upgradeIcons[0];

        if (PlaneCollection.i.stats[currentIndex].upgradeSlot1 == (int)UpgradeType.NEXTGENWINGMAN || PlaneCollection.i.stats[currentIndex].upgradeSlot2 == (int)UpgradeType.NEXTGENWINGMAN)
        {
            wingmanUpgrades[2].transform.gameObject.SetActive(true);
            wingmanUpgrades[3].transform.gameObject.SetActive(true);

            if (PlaneCollection.i.stats[currentIndex].hunterUpgrade2 != 0)
                wingmanUpgrades[2].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[currentIndex].hunterUpgrade2 - 38];
            else
                wingmanUpgrades[2].sprite = SpriteManager.i.upgradeIcons[0];

            if (PlaneCollection.i.stats[currentIndex].shieldUpgrade2 != 0)
                wingmanUpgrades[3].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[currentIndex].shieldUpgrade2 - 38];
            else
                wingmanUpgrades[3].sprite = SpriteManager.i.upgradeIcons[0];
        }
        else
        {
            wingmanUpgrades[2].transform.gameObject.SetActive(false);
            wingmanUpgrades[3].transform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Copies the current plane's type, weapons, wingman upgrades and slotted upgrades into the
    /// save object, then calls SaveData. This is how the loadout chosen while browsing reaches the
    /// save.
    /// </summary>
    public void Equip()
    {
        PlaneCollection.i.SetPlane(currentIndex);
        SaveDataManager.i.save.selectedPreset = currentIndex;
        SaveDataManager.i.save.selectedPlane = (int)PlaneCollection.i.stats[currentIndex].type;
        SaveDataManager.i.save.selectedWeapon = PlaneCollection.i.stats[currentIndex].selectedWeapon;
        SaveDataManager.i.save.secondaryWeapon = PlaneCollection.i.stats[currentIndex].secondaryWeapon;
        SaveDataManager.i.save.hunterUpgrade1 = PlaneCollection.i.stats[currentIndex].hunterUpgrade1;
        SaveDataManager.i.save.hunterUpgrade2 = PlaneCollection.i.stats[currentIndex].hunterUpgrade2;
        SaveDataManager.i.save.shieldUpgrade1 = PlaneCollection.i.stats[currentIndex].shieldUpgrade1;
        SaveDataManager.i.save.shieldUpgrade2 = PlaneCollection.i.stats[currentIndex].shieldUpgrade2;
        SaveDataManager.i.save.slottedUpgrade1 = PlaneCollection.i.stats[currentIndex].upgradeSlot1;
        SaveDataManager.i.save.slottedUpgrade2 = PlaneCollection.i.stats[currentIndex].upgradeSlot2;
        SaveDataManager.i.SaveData();
    }

    /// <summary>
    /// Each input is ignored while base-layer animator state is Closed or MainMenuEmpty. PrevItem
    /// and NextItem also need no submenu open. UICancel works either way, and ReturnToMainMenu
    /// decides whether it closes a submenu or leaves.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Closed"))
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("MainMenuEmpty"))
                if (p.GetButtonDown("PrevItem") && currentsubMenu == null)
                    PrevFavorite();

        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Closed"))
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("MainMenuEmpty"))
                if (p.GetButtonDown("NextItem") && currentsubMenu == null)
                    NextFavorite();

        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Closed"))
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("MainMenuEmpty"))
                if (p.GetButtonDown("UICancel"))
                    ReturnToMainMenu();
    }

    public void SetButton(GameObject go)
    {

    }

    /// <summary>
    /// Works as a toggle. Passing the open submenu closes it, clears currentsubMenu and restores
    /// the back button. Passing any other submenu closes the current one, opens the new one and
    /// hides the back button, so at most one is open.
    /// </summary>
    public override void ToggleSubMenu(GameObject subMenu)
    {
        if (subMenu.activeInHierarchy)
        {
            backButton.SetActive(true);
            subMenu.SetActive(false);
            currentsubMenu.SetActive(false);
            currentsubMenu = null;
        }
        else
        {
            if (currentsubMenu != null)
                currentsubMenu.SetActive(false);
            currentsubMenu = subMenu;
            subMenu.SetActive(true);
            backButton.SetActive(false);
        }
    }

    /// <summary>
    /// Acts only when the submenu is visible. It leaves currentsubMenu set; ExitSubMenu clears it
    /// afterwards.
    /// </summary>
    public override void DisableSubMenu(GameObject subMenu)
    {
        if (subMenu.activeInHierarchy)
        {
            subMenu.SetActive(false);
            backButton.SetActive(true);
        }
    }

    /// <summary>
    /// Expects currentsubMenu to be set. Clearing it lets PrevItem and NextItem work again.
    /// </summary>
    public void ExitSubMenu()
    {
        if (currentsubMenu.activeInHierarchy)
        {
            DisableSubMenu(currentsubMenu);
            currentsubMenu.SetActive(false);
            currentsubMenu = null;
            backButton.SetActive(true);
        }
    }

    public void SavePreset()
    {
        Equip();
        UpdateStats();
    }

    /// <summary>
    /// Saves the preset and the planes, then reloads the selection from the save so the screen
    /// matches what was stored. It destroys the model that reload built, leaving nothing on display
    /// after the hangar closes.
    /// </summary>
    public void SaveAndExit()
    {
        SavePreset();
        SaveDataManager.i.SavePlanes();

        LoadPlane();

        if (model != null)
            Destroy(model);
    }

    /// <summary>
    /// blueprintTitles needs an entry for every level a plane can reach.
    /// </summary>
    public void SetBlueprintTitle(int level)
    {
        foreach (GameObject g in blueprintTitles)
            g.SetActive(false);
        blueprintTitles[level].SetActive(true);
    }

    /// <summary>
    /// Cancel comes here. With a submenu open, it moves selection to button and only closes the
    /// submenu. Otherwise it saves, shows the main menu and calls its Refresh.
    /// </summary>
    public void ReturnToMainMenu()
    {
        if (currentsubMenu && currentsubMenu.activeInHierarchy)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(button);
            ExitSubMenu();
            return;
        }

        SaveAndExit();

        manager.ShowMenu(mainMenu);
        mainMenu.Refresh();
    }

    public void OpenWeaponsPage()
    {
        if (model)
            model.SetActive(false);
    }
}
