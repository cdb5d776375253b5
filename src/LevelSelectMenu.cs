/*
 * Runs the level-select menu. Load starts the main menu plane's fly-out and fills the level
 * buttons from the ObjectiveManager objectives and the saved highest reached level. Each unlocked
 * button gets its index, title, rank text, best time and a medal for its pilot, and locked buttons
 * are hidden. Selecting a button calls SetIndex, which makes that objective active and updates the
 * pilot portrait and name, and clicking a button loads the gameplay scene through LoadingScreen.
 * Click and select listeners are attached only on the first CreateButtons call, and Cancel in the
 * "Open" animator state returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class LevelSelectMenu : Menu {

    /// <summary>
    /// Rewired player 0, assigned in Start; Update reads the UICancel button from it.
    /// </summary>
    Rewired.Player p;

    public MainMenu mainMenu;
    public MenuManager manager;
    /// <summary>
    /// The button for objective i sits at levelButtons[i - 1], so objective 0 has no button.
    /// </summary>
    public List<GameObject> levelButtons;
    public Transform scrollList;

    public Image pilot;
    public Image pilotName;
    public Text levelText;
    public Color deselectedColor;
    public Color selectedColor;
    /// <summary>
    /// Each medal array is indexed by highestPrevMedal, and AssignMedal returns before indexing
    /// when that value is 0. An array must have more entries than the highest medal value it is
    /// used with; a value of 3 needs length 4.
    /// </summary>
    public GameObject[] robMedals;
    public GameObject[] silMedals;
    public GameObject[] hinaMedals;
    public GameObject[] evaMedals;
    public GameObject[] andreaMedals;
    public GameObject[] haydeMedals;

    public GameObject prevSelect;
    public GameObject nextSelect;
    /// <summary>
    /// CreateButtons takes i modulo this value, so it must not be zero.
    /// </summary>
    public int columnCount = 1;

    public ScrollRect scrollRect;
    public RectTransform contentPanel;
    int itemCount;
    /// <summary>
    /// Becomes true after the first CreateButtons pass so reopening the menu does not add a second
    /// set of click and select listeners.
    /// </summary>
    bool buttonsListening;

    public GameObject backButton;

    public void Start () {
        p = Rewired.ReInput.players.GetPlayer(0);
    }

    public void Load () {
        mainMenu.planeAnimator.SetBool("flyOut", true);
        CreateButtons();
    }

    public override void Update ()
    {
        base.Update();

        // Cancel is checked only in the "Open" state, so presses during other animator states do
        // nothing.
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Open") && p.GetButtonDown("UICancel")) {
            ExitScreen();
        }
    }

   
    /// <summary>
    /// Puts the content panel and the target into the scroll rect's local space and sets the
    /// content's y to the gap between them plus the target height, keeping x. With content at y
    /// 100, the target at -300 and a 50-high target, the offset is 400 and the new y is 450.
    /// </summary>
    public void SnapTo (RectTransform target) {
        // Forces a layout pass so the positions read below are current.
        Canvas.ForceUpdateCanvases();

        Vector2 contentPosition = (Vector2)scrollRect.transform.InverseTransformPoint(contentPanel.position);
        Vector2 targetPosition = (Vector2)scrollRect.transform.InverseTransformPoint(target.position);
        Vector2 offset = contentPosition-targetPosition;
       
        contentPanel.anchoredPosition = new Vector2(contentPanel.anchoredPosition.x, offset.y+target.rect.height);
    }

    public void AssignMedal (GameObject parent, int index) {
        GameObject target = null;

        // Zero means no medal was earned, so the Medal slot is left empty.
        if (ObjectiveManager.i.objectives[index].medals.highestPrevMedal == 0) { return; }

        if (ObjectiveManager.i.objectives[index].GetComponent<PilotComponent>().pilot == Characters.ANDREA) {
            target = Instantiate(andreaMedals[ObjectiveManager.i.objectives[index].medals.highestPrevMedal], Vector3.zero, Quaternion.identity);
        }
        else if (ObjectiveManager.i.objectives[index].GetComponent<PilotComponent>().pilot == Characters.ROB){ 
            target = Instantiate(robMedals[ObjectiveManager.i.objectives[index].medals.highestPrevMedal], Vector3.zero, Quaternion.identity);
        }
        else if (ObjectiveManager.i.objectives[index].GetComponent<PilotComponent>().pilot == Characters.EVA){ 
            target = Instantiate(evaMedals[ObjectiveManager.i.objectives[index].medals.highestPrevMedal], Vector3.zero, Quaternion.identity);
        }
        else if (ObjectiveManager.i.objectives[index].GetComponent<PilotComponent>().pilot == Characters.HAYDE){ 
            target = Instantiate(haydeMedals[ObjectiveManager.i.objectives[index].medals.highestPrevMedal], Vector3.zero, Quaternion.identity);
        }
        else if (ObjectiveManager.i.objectives[index].GetComponent<PilotComponent>().pilot == Characters.HINA){ 
            target = Instantiate(hinaMedals[ObjectiveManager.i.objectives[index].medals.highestPrevMedal], Vector3.zero, Quaternion.identity);
        }
        else if (ObjectiveManager.i.objectives[index].GetComponent<PilotComponent>().pilot == Characters.SIL){ 
            target = Instantiate(silMedals[ObjectiveManager.i.objectives[index].medals.highestPrevMedal], Vector3.zero, Quaternion.identity);
        }



        target.name = "Medal";
        // SetParent keeps world scale by default, which changes the local scale, so the prefab's
        // own scale is saved here and restored below.
        Vector3 oldScale = target.transform.localScale;
        target.transform.SetParent(parent.transform.FindChild("Medal"));
        target.transform.localPosition = Vector3.zero;
        target.transform.localRotation = Quaternion.Euler(0f, -180f, 0f);
        target.transform.localScale = oldScale;
        target.SetActive(true);
    }

    public void SetIndex(BaseEventData baseEvent) {
        // Reads the index that CreateButtons wrote to the button's PlaneIndexer.
        ObjectiveManager.i.SetActiveIndex(baseEvent.selectedObject.GetComponent<PlaneIndexer>().index);
        levelText.text = baseEvent.selectedObject.GetComponent<PlaneIndexer>().index.ToString();
        // The pilot enum is cast to int to index the SpriteManager arrays, so their order has to
        // follow Characters.
        pilot.sprite = SpriteManager.i.pilotHappyFull[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().pilot];
        pilotName.sprite = SpriteManager.i.pilotNames[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().pilot];

        Navigation newNav = backButton.GetComponent<Selectable>().navigation;
        // Subtracting 1 maps the active objective back to its button, so left or right from the
        // back button returns to the selected level.
        newNav.selectOnLeft = levelButtons[ObjectiveManager.i.activeObjectiveIndex - 1].GetComponent<Selectable>();
        newNav.selectOnRight = levelButtons[ObjectiveManager.i.activeObjectiveIndex - 1].GetComponent<Selectable>();
        backButton.GetComponent<Selectable>().navigation = newNav;
    }

    public void Deselect(BaseEventData baseEvent) {
    }

    public void CreateButtons() {
        int y = 0;

        // Starts at 1 because objective 0 has no button.
        for ( int i = 1; i < ObjectiveManager.i.objectives.Count - 1 ; i++) {
            if (i % columnCount == 0) {
                y++;
            }

            // Unlocks every level up to one past the saved highest. With highestReachedLevel 2,
            // objectives 1 to 3 are shown.
            if (i <= SaveDataManager.i.save.highestReachedLevel + 1){
                int index = i;
                GameObject target = levelButtons[index - 1];
                target.GetComponent<PlaneIndexer>().index = index;
                // The entry below is built on every call but added only on the first, along with
                // the click listener.
                if (!buttonsListening) target.GetComponent<Button>().onClick.AddListener(() => { PlayButton(); });
                EventTrigger trigger = target.GetComponent<EventTrigger>();
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.Select;
                entry.callback = new EventTrigger.TriggerEvent();
                entry.callback.AddListener(SetIndex);
                if (!buttonsListening) trigger.triggers.Add(entry);



                target.transform.FindChild("Level_Title").GetComponent<Text>().text = ObjectiveManager.i.objectives[index].name;

                // The rank text covers the medal values 0 to 3, and any other value leaves the
                // existing text in place.
                if (ObjectiveManager.i.objectives[index].medals.highestPrevMedal == 0) {
                    target.transform.FindChild("Rank").GetComponent<Text>().text = "Unranked";
                }
                else if (ObjectiveManager.i.objectives[index].medals.highestPrevMedal == 1) {
                    target.transform.FindChild("Rank").GetComponent<Text>().text = "Bronze Rank";
                }
                else if (ObjectiveManager.i.objectives[index].medals.highestPrevMedal == 2) {
                    target.transform.FindChild("Rank").GetComponent<Text>().text = "Silver Rank";
                }
                else if (ObjectiveManager.i.objectives[index].medals.highestPrevMedal == 3) {
                    target.transform.FindChild("Rank").GetComponent<Text>().text = "Gold Rank";
                }

                target.transform.FindChild("Best").GetComponent<Text>().text = "Best Time : " + ObjectiveManager.i.objectives[index].GetComponent<ObjectiveComponent>().medals.highScore.ToString();      

                //Character Medals

                AssignMedal(target, index);
            } 
            else {
                // A locked button is hidden and made non-interactable so navigation cannot reach
                // it.
                GameObject target = levelButtons[i - 1];
                target.SetActive(false);
                target.GetComponent<Selectable>().interactable = false;
            }
        }

        buttonsListening = true;

        //Assign navigation
        int count = 0;

        // Links buttons 0 to highestReachedLevel into a vertical list whose two ends lead to the
        // back button. With highestReachedLevel 2, button 0 goes up to back, button 2 goes down to
        // back, and back goes down to 0 and up to 2.
        foreach (GameObject level in levelButtons) {
            if (count > SaveDataManager.i.save.highestReachedLevel) { break; }

            Navigation newNav = level.GetComponent<Selectable>().navigation;

            if (count != SaveDataManager.i.save.highestReachedLevel) {
                newNav.selectOnDown = levelButtons[count + 1].GetComponent<Selectable>();
            }
            else {
                newNav.selectOnDown = backButton.GetComponent<Selectable>();
            }


            if (count != 0) {
                newNav.selectOnUp = levelButtons[count - 1].GetComponent<Selectable>();
            }
            else {
                newNav.selectOnUp = backButton.GetComponent<Selectable>();
            }


            // Left or right from any level button goes to the back button.
            Selectable bck = backButton.GetComponent<Selectable>();
            newNav.selectOnRight = bck;
            newNav.selectOnLeft = bck;
            level.GetComponent<Selectable>().navigation = newNav;

            count++;
        }

        Navigation newNavBack = backButton.GetComponent<Selectable>().navigation;
        newNavBack.selectOnDown = levelButtons[0].GetComponent<Selectable>();
        newNavBack.selectOnUp = levelButtons[SaveDataManager.i.save.highestReachedLevel].GetComponent<Selectable>();
        backButton.GetComponent<Selectable>().navigation = newNavBack;

        // Reselects the button of the active objective, clamped to the unlocked range. An active
        // index of 0 gives -1, which is clamped to 0.
        int levelSelected = ObjectiveManager.i.activeObjectiveIndex - 1;
        levelSelected = Mathf.Clamp (levelSelected, 0, SaveDataManager.i.save.highestReachedLevel);

        // Selecting the button fires its Select trigger, which runs SetIndex.
        EventSystem.current.SetSelectedGameObject(levelButtons[levelSelected]);
    }

    public void PlayButton() {
        LoadingScreen.show("Gameplay Scene");
    }

    /// <summary>
    /// Shows the main menu again, refreshes it, plays its enter animation and turns the prev/next
    /// selectors back on.
    /// </summary>
    public void ExitScreen() {
        manager.ShowMenu (mainMenu);
        mainMenu.Refresh ();
        mainMenu._animator.Play ("UI_MainMenu Enter Play");

        nextSelect.SetActive (true);
        prevSelect.SetActive (true);
    }
}
