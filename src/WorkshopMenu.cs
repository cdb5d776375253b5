/*
 * Runs a two-page workshop screen: a blueprint page and a planes page, switched with the
 * previous/next item buttons and backed out of with cancel, but only while the menu animator is in
 * its "Open" state. The planes page builds a grid of buttons from PlaneCollection.i.stats and
 * spawns a menu model on each. Selecting a button stores its stats index in selectedPlane, and the
 * upgrade, dismantle, sell and decal panels all read that index for names, models and stat
 * sliders. Every sub-panel shares the inUseMenu flag: opening a panel sets it and closing clears
 * it. Update and ExitPage check it to decide whether cancel closes a panel or leaves the page.
 * Stat sliders show raw stat values divided by 150.
 */
using UnityEngine;
using System.Collections.Generic;
using Rewired;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Inherits Update and the _animator it checks from Menu, so Update calls base.Update before
/// handling its own input.
/// </summary>
public class WorkshopMenu : Menu{
    public MenuManager manager;
    public HangarMainMenu mainMenu;
    public PlanesMenu planeSprites;
    public GameObject universalPanel;
    public GameObject buttonPrefab;
    public GameObject blueprintsView, planesView;


    /// <summary>
    /// Rewired player 0, looked up in Start; Update reads its buttons, so input handling depends on
    /// Start having run first.
    /// </summary>
    Rewired.Player p;
    #region dispaly reference items

    #region Collections of ORs
    List<BPQuality> qualities;
    List<PlaneType> types;
    #endregion
    #region individual ORs
    /// <summary>
    /// selectedBlueprint indexes blueprintButtons. selectedPlane indexes PlaneCollection.i.stats,
    /// not planeCol, because the grid skips null stats entries. selectedPart normally indexes
    /// PlaneCollection.i.parts through a part button's PlaneIndexer, but DissaemblePlane stores a
    /// toggle index in it.
    /// </summary>
    private int selectedBlueprint, selectedPart, selectedPlane;
    #endregion
    #endregion
    #region BlueprintItems
    #region Blueprints Main Page
    public RectTransform BlueprintsMenu;
    public Selectable blueprintActions;
    public List<GameObject> blueprintButtons;
    #endregion
    #region Planes Main Page
    public RectTransform planesMenu;
    public List<GameObject> planeButtons;
    public List<GameObject> partsButtons;
    public List<GameObject> themeButtons;
    #endregion
    #region Use Blueprint Panel Items
    /// <summary>
    /// True while a sub-panel is open on either page; it blocks page swapping in Update and makes
    /// ExitPage close panels instead of leaving the workshop.
    /// </summary>
    bool inUseMenu = false;
    GameObject selectedblueprintbutton;

    public GameObject UpgradePanel;
    public Image UpgLeftBP, UpgLeftLabel, UpgRightBP, UpgRightLabel;
    public GameObject upgradeCancelButton;

    public GameObject useBlueprintMenu;
    public Image useImage, qualityImage;
    public Text cost;
    GameObject model;
    public GameObject usePlane;
    public Slider[] maxStats;
    public Slider[] maxAllowedStats;
    public Slider[] lowestStats;

    public Sprite[] qualitySprites;

    public GameObject LargeBlueprintView;
    public Image LargeBPImage;

    /// <summary>
    /// Tells ExitPage which page's panels to close when inUseMenu is set; SetBPView and
    /// SetPlanesView keep it in step with the active view.
    /// </summary>
    public bool isBPView = true;
    #endregion
    #endregion


    #region planeItems
    public GameObject blueprintScrollList, planeButtonPrefab;
    public Transform scrollContent;
    public List<GameObject> planeCol;

    public Slider[] hangarMaxSelectedStats, hangarSelectedStats;

    public GameObject upgradeButton, planesUpgradePanel;
    public Image planesUpgradePanelName;

    public GameObject upgradePanelPlane, spawnPt, planesScrollList;

    #region Parts Menu Items
    public GameObject[] partTypes;
    /// <summary>
    /// Part filter for the upgrade panel: -1 lists every part, and 0 to 5 list only the part whose
    /// Parts value matches. partTypes has seven tabs, indexed currentIndex + 1.
    /// </summary>
    public int currentIndex = 0;
    public Sprite SelectedColor, DeselectedColor;
    public Sprite[] partSprites;
    public GameObject partsButton, cancelButton;
    public Transform partsScrollList;
    public List<GameObject> partsList;
    public Slider[] currentStats, adjustedStats;
    bool inPartsMenu = false;
    #endregion
    #region Dismantle Menu Items
    public GameObject dismantlePanel, dismantleSpawn, dismantlePlane, armorButton;
    public Image dismantlePlaneName;
    public Slider[] dismantleStats;
    #endregion
    #region Sell Panel Items
    public GameObject sellPanel, sellSpawn, sellPlane, sellCancel;
    public Image sellPlaneName;
    public Slider[] sellStats;
    #endregion
    #region Decal Panel Items
    public GameObject decalPanel, decalSpawn, decalPlane, decalCancel, decalButton;
    public Image decalPlaneName;
    public Transform decalScrollList;
    public List<GameObject> decalList;
    /// <summary>
    /// Position in PlaneCollection.i.unusedDecals of the decal button last selected, passed to
    /// ApplyDecal.
    /// </summary>
    private int selectedDecal = 0;
    #endregion

    public Toggle[] partToggles;
    public Toggle decalToggle, skinsToggle;

    #endregion

    /// <summary>
    /// Row width used to wire up/down navigation in the plane grid; the wiring assumes the layout
    /// places this many buttons per row.
    /// </summary>
    public int cols = 6;


    public void Start()
    {
        p = ReInput.players.GetPlayer(0);
    }
    public void Load()
    {
        SetBPView();
    }
    public override void Update()
    {
        base.Update();

        // Page swapping and cancel are read only in the "Open" animator state, so presses during
        // open or close transitions are ignored.
        if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Open"))
        {
            if(p.GetButtonDown("PrevItem") || p.GetButtonDown("NextItem"))
            {
                // Swapping is refused while a panel is open, leaving that panel and its inUseMenu
                // state intact.
                if (!inUseMenu)
                {
                    SwapViews();
                }
            }
        }
        if(_animator.GetCurrentAnimatorStateInfo(0).IsName("Open") && p.GetButtonDown("UICancel"))
        {
            ExitPage();
        }
    }
    /// <summary>
    /// Decides the direction from whether blueprintsView is active in the hierarchy, not from
    /// isBPView.
    /// </summary>
    public void SwapViews()
    {
        if (blueprintsView.activeInHierarchy)
        {
            SetPlanesView();
        }
        else
        {
            SetBPView();
        }
    }
    public void SetBPView()
    {
        isBPView = true;
        planesView.SetActive(false);
        blueprintsView.SetActive(true);
        // The first blueprint button gets controller focus only if one exists, avoiding an index
        // error on an empty list.
        if (blueprintButtons.Count != 0)
        {
            EventSystem.current.SetSelectedGameObject(blueprintButtons[0]);
        }
    }
    /// <summary>
    /// Unlike SetBPView, this sets no selected object; focus stays wherever it was.
    /// </summary>
    public void SetPlanesView()
    {
        isBPView = false;
        planesView.SetActive(true);
        blueprintsView.SetActive(false);
    }

    /// <summary>
    /// Cancel handling in three cases. A blueprint-page panel is closed and focus goes back to the
    /// chosen blueprint. A planes-page panel is closed and focus goes back to the chosen plane.
    /// With no panel open, the workshop is left for the main menu.
    /// </summary>
    public void ExitPage()
    {
        if(inUseMenu && isBPView)
        {
            // All three blueprint panels are closed whichever one is open. Each close call resets
            // selection, and the selection set just below runs last, so it is the one that sticks.
            CloseLargeView();
            CloseUPGView();
            CloseUseMenu();
            inUseMenu = false;
            // This overrides the focus on blueprintButtons[0] that CloseUseMenu set a moment
            // earlier.
            EventSystem.current.SetSelectedGameObject(blueprintButtons[selectedBlueprint]);
        }
        else if(inUseMenu && !isBPView)
        {
            // Every planes-page panel is hidden unconditionally, so one branch covers the upgrade,
            // dismantle, sell and decal panels.
            planesUpgradePanel.SetActive(false);
            dismantlePanel.SetActive(false);
            sellPanel.SetActive(false);
            decalPanel.SetActive(false);
            planesScrollList.SetActive(true);
            inUseMenu = false;
            // Looks the button up by its PlaneIndexer index rather than by list position, because
            // positions shift when null stats are skipped. If no button matches, Find returns null
            // and selection is cleared.
            EventSystem.current.SetSelectedGameObject(planeCol.Find(g => g.GetComponent<PlaneIndexer>().index == selectedPlane));
        }
        else
        {
            // Switching back to the blueprint view first means the workshop reopens on the
            // blueprint page next time.
            if (planesView.activeInHierarchy)
            {
                SwapViews();
            }
            manager.ShowMenu(mainMenu);
            // Refresh runs after ShowMenu so the main menu updates its content once it is the
            // shown menu.
            mainMenu.Refresh();
        }

    }
    /// <summary>
    /// Destroys every existing blueprint button GameObject and empties the list so no stale
    /// references remain.
    /// </summary>
    private void LoadBlueprints()
    {
        foreach (GameObject g in blueprintButtons)
        {
            Destroy(g);
        }
        blueprintButtons.Clear();

    }
    /// <summary>
    /// Clears the list, then calls LoadBlueprints, which finds it already empty; the second pass
    /// has nothing to destroy.
    /// </summary>
    public void RefreshBlueprintButtons()
    {
        foreach (GameObject g in blueprintButtons)
        {
            Destroy(g);
        }
        blueprintButtons.Clear();
        LoadBlueprints();
    }
    /// <summary>
    /// Rebuilds the whole plane grid from the current PlaneCollection.i.stats. Callers do this
    /// after a plane is sold or dismantled, because button indexes and positions may change.
    /// </summary>
    public void RefreshPlanesButtons()
    {
        foreach (GameObject g in planeCol)
        {
            Destroy(g);
        }
        planeCol.Clear();
        PopulatePlanesGrid();
    }
    /// <summary>
    /// Tab colours are updated first, then old part buttons are destroyed and the list is emptied
    /// before rebuilding. Without the clear, new buttons would be appended after stale ones and the
    /// navigation wiring would include destroyed objects.
    /// </summary>
    public void RefreshParts()
    {
        UpdateColors();
        foreach (GameObject g in partsList)
        {
            Destroy(g);
        }
        partsList.Clear();
        if (currentIndex >= 0)
        {
            UpdatePartsList((Parts)currentIndex);
        }
        else
        {
            CreateAllPartsList();
        }
    }
    #region Blueprint Functions
    #region Workshop Menu Navigation Functions
    /// <summary>
    /// Records which blueprint was picked and marks a panel as open, so cancel returns focus to
    /// this button.
    /// </summary>
    public void SelectBlueprint(int index)
    {
        selectedBlueprint = index;
        inUseMenu = true;
    }
    /// <summary>
    /// Opens the upgrade panel only when the blueprint's BlueprintCounter count is above 3. For
    /// example, a count of 3 does nothing and a count of 4 opens the panel.
    /// </summary>
    public void OpenUPGView()
    {
        if(blueprintButtons[selectedBlueprint].GetComponent<BlueprintCounter>().count > 3)
        {
            UpgradePanel.SetActive(true);
            blueprintScrollList.SetActive(false);
            inUseMenu = true;
            // The cancel button gets focus so a controller can leave the panel straight away.
            EventSystem.current.SetSelectedGameObject(upgradeCancelButton);
        }
    }
    public void CloseUPGView()
    {
        UpgradePanel.SetActive(false);
        blueprintScrollList.SetActive(true);
        inUseMenu = false;
        EventSystem.current.SetSelectedGameObject(blueprintButtons[selectedBlueprint]);
    }
    public void SetStats()
    {

    }
    public void SetMaxStats()
    {

    }
    public void SetMaxSelectedStats()
    {

    }
    /// <summary>
    /// Hides the scroll list and the universal panel for a full-screen blueprint view. Selection is
    /// set to null, so no button reacts to navigation while the view is up.
    /// </summary>
    public void OpenLargeView()
    {
        LargeBlueprintView.SetActive(true);
        blueprintScrollList.SetActive(false);
        inUseMenu = true;
        universalPanel.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
    }
    public void CloseLargeView()
    {
        LargeBlueprintView.SetActive(false);
        universalPanel.SetActive(true);
        blueprintScrollList.SetActive(true);
        inUseMenu = false;
        EventSystem.current.SetSelectedGameObject(blueprintButtons[selectedBlueprint]);
    }
    /// <summary>
    /// Does not set inUseMenu itself; SelectBlueprint sets it when a blueprint is chosen. The
    /// scroll list is hidden before the stat methods run.
    /// </summary>
    public void OpenUseMenu()
    {
        useBlueprintMenu.SetActive(true);
        SpawnUsePlane(usePlane);
        cost.text = "Cost: SOME COST";
        blueprintScrollList.SetActive(false);
        SetStats();
        SetMaxStats();
        SetMaxSelectedStats();
    }
    public void SpawnUsePlane(GameObject spawn)
    {

    }
    /// <summary>
    /// Focus goes to the first blueprint button, not the selected one; ExitPage then moves it to
    /// the selected blueprint.
    /// </summary>
    public void CloseUseMenu()
    {
        useBlueprintMenu.SetActive(false);
        inUseMenu = false;
        blueprintScrollList.SetActive(true);
        EventSystem.current.SetSelectedGameObject(blueprintButtons[0]);
    }

    #endregion
    
    #endregion

    #region Plane Functions
    /// <summary>
    /// Creates one button per non-null stats entry. Each button stores its stats index, gets a
    /// Select trigger and gets its own plane model. All buttons are then linked into a row-major
    /// navigation grid.
    /// </summary>
    private void PopulatePlanesGrid()
    {

        for (int i = 0; i < PlaneCollection.i.stats.Count; i++)
        {
            if (PlaneCollection.i.stats[i] != null)
            {
                // Created at the content's position, then parented. The parent's layout decides
                // the final position.
                GameObject button = Instantiate(planeButtonPrefab, scrollContent.position, Quaternion.identity);

                // The stats index, not the button count, is stored, so UpdateStats can map a
                // selected button back to PlaneCollection.i.stats.
                int local = i;

                button.GetComponent<Button>().onClick.AddListener(() => { EnterUseMenu(); });
                button.GetComponent<PlaneIndexer>().index = local;
                
                button.transform.SetParent(scrollContent);
                // SetParent keeps the world transform by default, which changes localScale under a
                // scaled canvas; resetting it to one makes the button match the layout's scale.
                button.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                button.GetComponent<NavigationButton>().nextElement = upgradeButton.GetComponent<Selectable>();

                // A Select trigger calls UpdateStats whenever the button gains focus, so moving
                // with a controller refreshes the stat sliders without a click.
                EventTrigger trigger = button.GetComponent<EventTrigger>();
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.Select;

                entry.callback = new EventTrigger.TriggerEvent();

                UnityEngine.Events.UnityAction<BaseEventData> listener = new UnityEngine.Events.UnityAction<BaseEventData>(UpdateStats);

                entry.callback.AddListener(listener);
                trigger.triggers.Add(entry);
                // Uses the stats index i, the same value stored in PlaneIndexer, so the model
                // matches the entry the button represents.
                SpawnPlaneModelForButton(button.GetComponent<PlaneIndexer>().planeSpawn, i);
                planeCol.Add(button);
            }
        }
        // Wires a grid cols wide. Left and right follow list order and run across row ends. Up and
        // down jump by cols when that neighbour exists. For example, with cols 6 and 14 buttons,
        // button 7 gets left 6, right 8, down 13 and up 1, and button 8 gets no down link because
        // 8 < 14 - 6 is false.
        int count = 0;

        foreach (GameObject g in planeCol)
        {
            Navigation nav = g.GetComponent<Selectable>().navigation;

            if (count != 0)
            {
                nav.selectOnLeft = planeCol[count - 1].GetComponent<Selectable>();
            }
            if (count != planeCol.Count - 1)
            {
                nav.selectOnRight = planeCol[count + 1].GetComponent<Selectable>();
            }
            if (count < planeCol.Count - cols)
            {
                nav.selectOnDown = planeCol[count + cols].GetComponent<Selectable>();
            }
            if (count > cols - 1)
            {
                nav.selectOnUp = planeCol[count - cols].GetComponent<Selectable>();
            }

            // Navigation is a struct, so the edited copy has to be assigned back or the links are
            // lost.
            g.GetComponent<Selectable>().navigation = nav;
            count++;
        }
    }
    public void UpdateStats(BaseEventData baseEvent)
    {
        // selectedPlane is set before the slider updates because both of them read it.
        SelectPlane(baseEvent.selectedObject.GetComponent<PlaneIndexer>().index);
        SetMaxHangerSelectedStats();
        SetSelectedHangarStats();
    }
    public void SetMaxHangerSelectedStats()
    {
        // The maximum sliders use the default stats for the plane's type, indexed by the PlaneType
        // cast to int. Values divide by 150, so a default armor of 90 shows as 0.6. The Slider
        // clamps anything beyond its range.
        hangarMaxSelectedStats[0].value = (PlaneDefaults.i.defaultPlaneStats[(int)PlaneCollection.i.stats[selectedPlane].type].armor / 150f);
        hangarMaxSelectedStats[1].value = (PlaneDefaults.i.defaultPlaneStats[(int)PlaneCollection.i.stats[selectedPlane].type].speed / 150f);
        hangarMaxSelectedStats[2].value = (PlaneDefaults.i.defaultPlaneStats[(int)PlaneCollection.i.stats[selectedPlane].type].damage / 150f);
        hangarMaxSelectedStats[3].value = (PlaneDefaults.i.defaultPlaneStats[(int)PlaneCollection.i.stats[selectedPlane].type].tech / 150f);
        hangarMaxSelectedStats[4].value = (PlaneDefaults.i.defaultPlaneStats[(int)PlaneCollection.i.stats[selectedPlane].type].special / 150f);
        hangarMaxSelectedStats[5].value = (PlaneDefaults.i.defaultPlaneStats[(int)PlaneCollection.i.stats[selectedPlane].type].wings / 150f);
    }
    public void SetSelectedHangarStats()
    {
        // Shows the plane's own current stats on the same 150 scale as the maximum sliders, so the
        // two sets can be compared bar for bar.
        hangarSelectedStats[0].value = (PlaneCollection.i.stats[selectedPlane].armor / 150f);
        hangarSelectedStats[1].value = (PlaneCollection.i.stats[selectedPlane].speed / 150f);
        hangarSelectedStats[2].value = (PlaneCollection.i.stats[selectedPlane].damage / 150f);
        hangarSelectedStats[3].value = (PlaneCollection.i.stats[selectedPlane].tech / 150f);
        hangarSelectedStats[4].value = (PlaneCollection.i.stats[selectedPlane].special / 150f);
        hangarSelectedStats[5].value = (PlaneCollection.i.stats[selectedPlane].wings / 150f);
    }
    /// <summary>
    /// Connected to every grid button's onClick; it only marks a panel as open, and the panel
    /// itself is opened through the action buttons.
    /// </summary>
    public void EnterUseMenu()
    {
        inUseMenu = true;
    }
    /// <summary>
    /// Loads the prefab named after the plane type plus "_Menu" from the _MainMenuMasked folder,
    /// while the panel models use _MainMenu. The model is placed at the button's planeSpawn with
    /// zeroed local position and rotation.
    /// </summary>
    public void SpawnPlaneModelForButton(GameObject spawn, int index)
    {
        PlaneType type = PlaneCollection.i.stats[index].type;

        GameObject prefab = Resources.Load("PlayerPlanes/_MainMenuMasked/" + type.ToString() + "_Menu", typeof(GameObject)) as GameObject;

        GameObject _model = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        _model.name = "Plane";
        // The prefab's own local scale is saved before parenting and restored afterwards, so the
        // parent's scale doesn't change its size.
        Vector3 scale = _model.transform.localScale;
        _model.transform.SetParent(spawn.transform);
        _model.transform.localPosition = Vector3.zero;
        _model.transform.localRotation = Quaternion.identity;
        _model.transform.localScale = scale;
    }
    public void SelectPlane(int index)
    {
        selectedPlane = index;
    }
    /// <summary>
    /// Resets the part filter to -1 (all parts) before RefreshParts, so the panel always opens
    /// listing every part. The current and part stat sliders are then filled from selectedPlane and
    /// selectedPart.
    /// </summary>
    public void OpenPlaneUPGView()
    {
        currentIndex = -1;
        planesUpgradePanel.SetActive(true);
        planesScrollList.SetActive(false);
        SpawnUpgradePlane();
        inUseMenu = true;
        planesUpgradePanelName.sprite = SpriteManager.i.planeNames[(int)PlaneCollection.i.stats[selectedPlane].type];
        RefreshParts();
        SetCurrentStats();
        SetPartStats();
        // Focuses the first part button, or cancel when the plane has no parts to list, so there
        // is always a selected control.
        if (partsList.Count != 0)
        {
            EventSystem.current.SetSelectedGameObject(partsList[0]);
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(cancelButton);
        }
    }
    public void ClosePlaneUPGView()
    {
        planesUpgradePanel.SetActive(false);
        planesScrollList.SetActive(true);
        inUseMenu = false;
        // Returns focus to the first grid button rather than to the plane that was selected.
        EventSystem.current.SetSelectedGameObject(planeCol[0]);
    }
    /// <summary>
    /// Any previous upgrade model is destroyed first, so only one model sits at spawnPt. The model
    /// is then loaded from _MainMenu and placed as in SpawnPlaneModelForButton.
    /// </summary>
    public void SpawnUpgradePlane()
    {
        PlaneType type = PlaneCollection.i.stats[selectedPlane].type;
        if (upgradePanelPlane != null)
        {
            Destroy(upgradePanelPlane);
        }
        GameObject prefab = Resources.Load("PlayerPlanes/_MainMenu/" + type.ToString() + "_Menu", typeof(GameObject)) as GameObject;

        upgradePanelPlane = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        upgradePanelPlane.name = "Model";
        Vector3 scale = upgradePanelPlane.transform.localScale;
        upgradePanelPlane.transform.SetParent(spawnPt.transform);
        upgradePanelPlane.transform.localPosition = Vector3.zero;
        upgradePanelPlane.transform.localRotation = Quaternion.identity;
        upgradePanelPlane.transform.localScale = scale;
    }

    #region Parts functions
    /// <summary>
    /// Cycles the filter through -1 to 5: from 5 the increment reaches 6 and wraps to -1 (all
    /// parts).
    /// </summary>
    public void NextType()
    {
        currentIndex++;
        if (currentIndex >= 6)
        {
            currentIndex = -1;
        }
        RefreshParts();
    }
    /// <summary>
    /// Cycles backwards: from -1 the decrement reaches -2 and wraps to 5.
    /// </summary>
    public void PrevType()
    {
        currentIndex--;
        if (currentIndex <= -2)
        {
            currentIndex = 5;
        }
        RefreshParts();
    }
    /// <summary>
    /// Loops i from -1 to 5 so tab i + 1 is highlighted when it matches currentIndex. Tab 0 stands
    /// for the all-parts filter.
    /// </summary>
    public void UpdateColors()
    {
        for (int i = -1; i < 6; i++)
        {
            if (i == currentIndex)
            {
                partTypes[i + 1].GetComponent<Image>().sprite = SelectedColor;
            }
            else
            {
                partTypes[i + 1].GetComponent<Image>().sprite = DeselectedColor;
            }
        }
    }
    /// <summary>
    /// Adds a button for each non-null part whose type equals the filter. The button stores the
    /// part's index in PlaneCollection.i.parts, and its Select trigger calls UpdatePartsStats.
    /// RefreshParts must empty partsList first, since this only appends.
    /// </summary>
    private void UpdatePartsList(Parts part)
    {
        for (int i = 0; i < PlaneCollection.i.parts.Count; i++)
        {
            if (PlaneCollection.i.parts[i] != null)
            {
                if (PlaneCollection.i.parts[i].part == part)
                {
                    GameObject button = Instantiate(partsButton, partsScrollList.position, Quaternion.identity);

                    int local = i;

                    button.GetComponent<PlaneIndexer>().index = local;

                    button.transform.SetParent(partsScrollList);

                    if (button.GetComponentInChildren<Text>())
                    {
                        // The label reads as the part type, " : +", and its stat value, so a value
                        // of 12 shows a "+12" suffix.
                        button.GetComponentInChildren<Text>().text = (PlaneCollection.i.parts[local].part.ToString() + " : +" + PlaneCollection.i.parts[local].statValue.ToString());
                    }

                    button.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    button.GetComponent<NavigationButton>().nextElement = cancelButton.GetComponent<Selectable>();

                    // The icon is chosen by the Parts value cast to int, so partSprites must hold
                    // one sprite per Parts value in enum order.
                    button.transform.FindChild("Part_IMG").GetComponent<Image>().sprite = partSprites[(int)part];

                    EventTrigger trigger = button.GetComponent<EventTrigger>();
                    EventTrigger.Entry entry = new EventTrigger.Entry();
                    entry.eventID = EventTriggerType.Select;

                    entry.callback = new EventTrigger.TriggerEvent();

                    UnityEngine.Events.UnityAction<BaseEventData> listener = new UnityEngine.Events.UnityAction<BaseEventData>(UpdatePartsStats);

                    entry.callback.AddListener(listener);
                    trigger.triggers.Add(entry);
                    partsList.Add(button);
                }
            }
        }
        // Links the list vertically with wrap-around. With three buttons, up from 0 goes to 2 and
        // down from 2 goes to 0. A single button links to itself both ways.
        int count = 0;
        foreach (GameObject g in partsList)
        {
            Navigation nav = g.GetComponent<Selectable>().navigation;
            if (count != partsList.Count - 1)
            {
                nav.selectOnDown = partsList[count + 1].GetComponent<Selectable>();
            }
            else
            {
                nav.selectOnDown = partsList[0].GetComponent<Selectable>();
            }
            if (count != 0)
            {
                nav.selectOnUp = partsList[count - 1].GetComponent<Selectable>();
            }
            else
            {
                nav.selectOnUp = partsList[partsList.Count - 1].GetComponent<Selectable>();
            }
            g.GetComponent<Selectable>().navigation = nav;

            count++;
        }
        // Focuses the first part, or cancel when the filter matched nothing, so the controller
        // never loses focus.
        if (partsList.Count != 0)
        {
            EventSystem.current.SetSelectedGameObject(partsList[0]);
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(cancelButton);
        }
    }
    /// <summary>
    /// Same construction as UpdatePartsList but without the type filter; each icon comes from the
    /// part's own type.
    /// </summary>
    private void CreateAllPartsList()
    {
        for (int i = 0; i < PlaneCollection.i.parts.Count; i++)
        {
            if (PlaneCollection.i.parts[i] != null)
            {
                GameObject button = Instantiate(partsButton, partsScrollList.position, Quaternion.identity);

                int local = i;

                button.GetComponent<PlaneIndexer>().index = local;

                button.transform.SetParent(partsScrollList);

                if (button.GetComponentInChildren<Text>())
                {
                    button.GetComponentInChildren<Text>().text = (PlaneCollection.i.parts[local].part.ToString() + " : +" + PlaneCollection.i.parts[local].statValue.ToString());
                }

                button.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                button.GetComponent<NavigationButton>().nextElement = cancelButton.GetComponent<Selectable>();

                button.transform.FindChild("Part_IMG").GetComponent<Image>().sprite = partSprites[(int)PlaneCollection.i.parts[local].part];

                EventTrigger trigger = button.GetComponent<EventTrigger>();
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.Select;

                entry.callback = new EventTrigger.TriggerEvent();

                UnityEngine.Events.UnityAction<BaseEventData> listener = new UnityEngine.Events.UnityAction<BaseEventData>(UpdatePartsStats);

                entry.callback.AddListener(listener);
                trigger.triggers.Add(entry);
                partsList.Add(button);
            }
        }

        int count = 0;
        foreach (GameObject g in partsList)
        {
            Navigation nav = g.GetComponent<Selectable>().navigation;
            if (count != partsList.Count - 1)
            {
                nav.selectOnDown = partsList[count + 1].GetComponent<Selectable>();
            }
            else
            {
                nav.selectOnDown = partsList[0].GetComponent<Selectable>();
            }
            if (count != 0)
            {
                nav.selectOnUp = partsList[count - 1].GetComponent<Selectable>();
            }
            else
            {
                nav.selectOnUp = partsList[partsList.Count - 1].GetComponent<Selectable>();
            }
            g.GetComponent<Selectable>().navigation = nav;

            count++;
        }
        if (partsList.Count != 0)
        {
            EventSystem.current.SetSelectedGameObject(partsList[0]);
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(cancelButton);
        }
    }
    public void UpdatePartsStats(BaseEventData baseEvent)
    {
        // selectedPart is set before both stat updates because SetPartStats reads it.
        SelectPart(baseEvent.selectedObject.GetComponent<PlaneIndexer>().index);
        SetCurrentStats();
        SetPartStats();
    }
    /// <summary>
    /// Zeroes all six part-bonus sliders, then fills one. When filtered, that is the slot at
    /// currentIndex. When showing all parts, it is the slot given by the part's own Parts value.
    /// For example, a statValue of 30 shows as 0.2.
    /// </summary>
    public void SetPartStats()
    {
        adjustedStats[0].value = 0;
        adjustedStats[1].value = 0;
        adjustedStats[2].value = 0;
        adjustedStats[3].value = 0;
        adjustedStats[4].value = 0;
        adjustedStats[5].value = 0;
        if (currentIndex >= 0)
        {
            adjustedStats[currentIndex].value = (PlaneCollection.i.parts[selectedPart].statValue / 150f);
        }
        else if (selectedPart < PlaneCollection.i.parts.Count)
        {
            adjustedStats[(int)PlaneCollection.i.parts[selectedPart].part].value = (PlaneCollection.i.parts[selectedPart].statValue / 150f);
        }

    }
    /// <summary>
    /// Shows the selected plane's current stats beside the part bonus so the two can be compared.
    /// </summary>
    public void SetCurrentStats()
    {
        currentStats[0].value = (PlaneCollection.i.stats[selectedPlane].armor / 150f);
        currentStats[1].value = (PlaneCollection.i.stats[selectedPlane].speed / 150f);
        currentStats[2].value = (PlaneCollection.i.stats[selectedPlane].damage / 150f);
        currentStats[3].value = (PlaneCollection.i.stats[selectedPlane].tech / 150f);
        currentStats[4].value = (PlaneCollection.i.stats[selectedPlane].special / 150f);
        currentStats[5].value = (PlaneCollection.i.stats[selectedPlane].wings / 150f);
    }
    public void SelectPart(int part)
    {
        selectedPart = part;
    }
    /// <summary>
    /// Only stores the flag in inPartsMenu.
    /// </summary>
    public void SetPartsBool(bool value)
    {
        inPartsMenu = value;
    }
    #endregion

    #region Dismantle Functions
    /// <summary>
    /// The order is: show the panel, hide the grid, mark a panel as open, then fill the name, model
    /// and stats for selectedPlane. Focus goes to armorButton.
    /// </summary>
    public void OpenDismantlePanel()
    {
        dismantlePanel.SetActive(true);
        planesScrollList.SetActive(false);
        inUseMenu = true;
        dismantlePlaneName.sprite = SpriteManager.i.planeNames[(int)PlaneCollection.i.stats[selectedPlane].type];
        SpawnDismantleModel();
        SetDismantleStats();
        EventSystem.current.SetSelectedGameObject(armorButton);
    }
    /// <summary>
    /// Replaces any earlier dismantle model and loads the _MainMenu prefab for the plane type under
    /// dismantleSpawn, keeping the prefab's own scale.
    /// </summary>
    public void SpawnDismantleModel()
    {
        PlaneType type = PlaneCollection.i.stats[selectedPlane].type;
        if (dismantlePlane != null)
        {
            Destroy(dismantlePlane);
        }
        GameObject prefab = Resources.Load("PlayerPlanes/_MainMenu/" + type.ToString() + "_Menu", typeof(GameObject)) as GameObject;

        dismantlePlane = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        dismantlePlane.name = "Model";
        Vector3 scale = dismantlePlane.transform.localScale;
        dismantlePlane.transform.SetParent(dismantleSpawn.transform);
        dismantlePlane.transform.localPosition = Vector3.zero;
        dismantlePlane.transform.localRotation = Quaternion.identity;
        dismantlePlane.transform.localScale = scale;
    }
    /// <summary>
    /// Shows the plane's current stats on the 150 scale used throughout.
    /// </summary>
    public void SetDismantleStats()
    {
        dismantleStats[0].value = (PlaneCollection.i.stats[selectedPlane].armor / 150f);
        dismantleStats[1].value = (PlaneCollection.i.stats[selectedPlane].speed / 150f);
        dismantleStats[2].value = (PlaneCollection.i.stats[selectedPlane].damage / 150f);
        dismantleStats[3].value = (PlaneCollection.i.stats[selectedPlane].tech / 150f);
        dismantleStats[4].value = (PlaneCollection.i.stats[selectedPlane].special / 150f);
        dismantleStats[5].value = (PlaneCollection.i.stats[selectedPlane].wings / 150f);
    }
    public void CloseDismantlePanel()
    {
        dismantlePanel.SetActive(false);
        planesScrollList.SetActive(true);
        inUseMenu = false;
        EventSystem.current.SetSelectedGameObject(planeCol[0]);
    }
    #endregion
    #region Sell Panel Functions
    /// <summary>
    /// Same steps as the dismantle panel for the sell panel; focus starts on the sell panel's
    /// cancel button.
    /// </summary>
    public void OpenSellPanel()
    {
        sellPanel.SetActive(true);
        planesScrollList.SetActive(false);
        inUseMenu = true;
        sellPlaneName.sprite = SpriteManager.i.planeNames[(int)PlaneCollection.i.stats[selectedPlane].type];
        SpawnSellModel();
        SetSellStats();
        EventSystem.current.SetSelectedGameObject(sellCancel);
    }
    /// <summary>
    /// Replaces any earlier sell model with a fresh one of the selected plane's type under
    /// sellSpawn.
    /// </summary>
    public void SpawnSellModel()
    {
        PlaneType type = PlaneCollection.i.stats[selectedPlane].type;
        if (sellPlane != null)
        {
            Destroy(sellPlane);
        }
        GameObject prefab = Resources.Load("PlayerPlanes/_MainMenu/" + type.ToString() + "_Menu", typeof(GameObject)) as GameObject;

        sellPlane = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        sellPlane.name = "Model";
        Vector3 scale = sellPlane.transform.localScale;
        sellPlane.transform.SetParent(sellSpawn.transform);
        sellPlane.transform.localPosition = Vector3.zero;
        sellPlane.transform.localRotation = Quaternion.identity;
        sellPlane.transform.localScale = scale;
    }
    public void SetSellStats()
    {
        sellStats[0].value = (PlaneCollection.i.stats[selectedPlane].armor / 150f);
        sellStats[1].value = (PlaneCollection.i.stats[selectedPlane].speed / 150f);
        sellStats[2].value = (PlaneCollection.i.stats[selectedPlane].damage / 150f);
        sellStats[3].value = (PlaneCollection.i.stats[selectedPlane].tech / 150f);
        sellStats[4].value = (PlaneCollection.i.stats[selectedPlane].special / 150f);
        sellStats[5].value = (PlaneCollection.i.stats[selectedPlane].wings / 150f);
    }
    public void CloseSellPanel()
    {
        sellPanel.SetActive(false);
        planesScrollList.SetActive(true);
        inUseMenu = false;
        EventSystem.current.SetSelectedGameObject(planeCol[0]);
    }
    #endregion
    #region Decal Panel Functions
    /// <summary>
    /// Rebuilds the decal buttons on every open, then focuses the first decal, or cancel if none
    /// are left.
    /// </summary>
    public void OpenDecalPanel()
    {
        decalPanel.SetActive(true);
        planesScrollList.SetActive(false);
        inUseMenu = true;
        decalPlaneName.sprite = SpriteManager.i.planeNames[(int)PlaneCollection.i.stats[selectedPlane].type];
        SpawnDecalModel();
        UpdateDecalList();
        if (decalList.Count != 0)
        {
            EventSystem.current.SetSelectedGameObject(decalList[0]);
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(decalCancel);
        }
    }
    /// <summary>
    /// Replaces any earlier decal model with a fresh one of the selected plane's type under
    /// decalSpawn.
    /// </summary>
    public void SpawnDecalModel()
    {
        PlaneType type = PlaneCollection.i.stats[selectedPlane].type;
        if (decalPlane != null)
        {
            Destroy(decalPlane);
        }
        GameObject prefab = Resources.Load("PlayerPlanes/_MainMenu/" + type.ToString() + "_Menu", typeof(GameObject)) as GameObject;

        decalPlane = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        decalPlane.name = "Model";
        Vector3 scale = decalPlane.transform.localScale;
        decalPlane.transform.SetParent(decalSpawn.transform);
        decalPlane.transform.localPosition = Vector3.zero;
        decalPlane.transform.localRotation = Quaternion.identity;
        decalPlane.transform.localScale = scale;
    }
    public void CloseDecalPanel()
    {
        decalPanel.SetActive(false);
        planesScrollList.SetActive(true);
        inUseMenu = false;
        EventSystem.current.SetSelectedGameObject(planeCol[0]);
    }
    /// <summary>
    /// Destroys and rebuilds one button per entry in PlaneCollection.i.unusedDecals. Each button
    /// stores its list position, and its Select trigger calls SetDecal. Buttons are linked
    /// vertically with wrap-around, as in the parts list.
    /// </summary>
    private void UpdateDecalList()
    {
        foreach (GameObject g in decalList)
        {
            Destroy(g);
        }
        decalList.Clear();
        for (int i = 0; i < PlaneCollection.i.unusedDecals.Count; i++)
        {
            if (PlaneCollection.i.unusedDecals != null)
            {
                GameObject button = Instantiate(decalButton, decalScrollList.position, Quaternion.identity);

                int local = i;

                button.GetComponent<PlaneIndexer>().index = local;

                button.transform.SetParent(decalScrollList);

                if (button.GetComponentInChildren<Text>())
                {
                    // The label is the decal entry's ToString text.
                    button.GetComponentInChildren<Text>().text = PlaneCollection.i.unusedDecals[local].ToString();
                }

                button.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                button.GetComponent<NavigationButton>().nextElement = decalCancel.GetComponent<Selectable>();

                EventTrigger trigger = button.GetComponent<EventTrigger>();
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.Select;

                entry.callback = new EventTrigger.TriggerEvent();

                UnityEngine.Events.UnityAction<BaseEventData> listener = new UnityEngine.Events.UnityAction<BaseEventData>(SetDecal);

                entry.callback.AddListener(listener);
                trigger.triggers.Add(entry);
                decalList.Add(button);
            }
        }
        int count = 0;
        foreach (GameObject g in decalList)
        {
            Navigation nav = g.GetComponent<Selectable>().navigation;
            if (count != decalList.Count - 1)
            {
                nav.selectOnDown = decalList[count + 1].GetComponent<Selectable>();
            }
            else
            {
                nav.selectOnDown = decalList[0].GetComponent<Selectable>();
            }
            if (count != 0)
            {
                nav.selectOnUp = decalList[count - 1].GetComponent<Selectable>();
            }
            else
            {
                nav.selectOnUp = decalList[decalList.Count - 1].GetComponent<Selectable>();
            }
            g.GetComponent<Selectable>().navigation = nav;

            count++;
        }
    }
    /// <summary>
    /// Hands the selected plane and decal indexes to PlaneCollection, then rebuilds the list so the
    /// buttons match unusedDecals after the call.
    /// </summary>
    public void ApplyDecal()
    {
        Debug.Log("Applying!");
        PlaneCollection.i.ApplyDecal(selectedPlane, selectedDecal);
        UpdateDecalList();
        EventSystem.current.SetSelectedGameObject(planeCol[0]);
    }
    /// <summary>
    /// Called by each decal button's Select trigger; it reads the list position stored in
    /// PlaneIndexer.
    /// </summary>
    public void SetDecal(BaseEventData baseEvent)
    {
        selectedDecal = baseEvent.selectedObject.GetComponent<PlaneIndexer>().index;
    }
    #endregion
    #region Action panel functions
    /// <summary>
    /// Only returns to the blueprint page through Load.
    /// </summary>
    public void BuildPlane()
    {
        Load();
    }
    /// <summary>
    /// Only returns to the blueprint page through Load.
    /// </summary>
    public void UpgradeBlueprint()
    {
        Load();
    }
    public void UpgradePlane()
    {
    }
    /// <summary>
    /// Rebuilds the grid from the current stats, then focuses its first button.
    /// </summary>
    public void SellPlane()
    {
        RefreshPlanesButtons();
        EventSystem.current.SetSelectedGameObject(planeCol[0]);
    }
    /// <summary>
    /// Uses only the first part toggle that is on. Its toggle index is stored in selectedPart, the
    /// grid is rebuilt, and every part, decal and skin toggle is turned off. The break stops
    /// further toggles from being processed. If no toggle is on, nothing happens.
    /// </summary>
    public void DissaemblePlane()
    {
        for (int i = 0; i < partToggles.Length; i++)
        {
            if (partToggles[i].isOn)
            {
                selectedPart = i;
                RefreshPlanesButtons();
                foreach (Toggle t in partToggles)
                {
                    t.isOn = false;
                }
                decalToggle.isOn = false;
                skinsToggle.isOn = false;
                break;
            }
        }
    }
    #endregion
    #endregion

}
