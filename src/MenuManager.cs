/*
 * Picks and opens the starting menu, then each frame toggles mouse raycasting and plays a sound
 * when the selection changes. Awake reads a one-shot PlayerPrefs value, ReplayIntro, which
 * PauseMenu.Quit writes before loading this scene. It uses that value to open the backup,
 * level-select or custom-games menu instead of the main menu. Start then opens whichever menu is
 * CurrentMenu through ShowMenu, the one place that swaps menus by closing the old one and opening
 * the new.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using Rewired;

public class MenuManager : MonoBehaviour
{
    private static MenuManager instance;
    public Menu CurrentMenu;
    [SerializeField]
    private EventSystem eventSystem;
    [SerializeField]
    private NavigationMode navigationMode;
    [SerializeField]
    private bool circular;
    [SerializeField]
    private bool startingPoint;
    public bool hasBackup;
    public Menu backup;
    public Menu levelMenu;
    public Menu customMenu;

    public enum NavigationMode
    {
        Vertical,
        Horizontal
    }

    private Player player;

    public static MenuManager Instance
    {
        get
        {
            return instance;
        }
    }

    List<UnityEngine.UI.Selectable> menuElements;
    public GraphicRaycaster g_raycast;
    GameObject selectedObject;
    Vector3 mpos = Vector3.zero;
    public GameObject planeandpilot;
    public GameObject quickNext;
    public GameObject quickPrev;
    public GameObject customplane;
    public GameObject custombutton;

    // Use this for initialization
    public void Awake()
    {
        // The first instance to wake becomes Instance; a later one leaves it unchanged but keeps
        // running.
        if (instance == null)
        {
            instance = this;
        }

        player = ReInput.players.GetPlayer(0);

        g_raycast = GetComponent<GraphicRaycaster>();

        // Each branch resets ReplayIntro to 0 so the request is used only once; with 0 or any
        // unlisted value, the main menu simply refreshes if CurrentMenu has a MainMenu.
        if(PlayerPrefs.GetInt("ReplayIntro") == 1)
        {
            PlayerPrefs.SetInt("ReplayIntro", 0);
            CurrentMenu = backup;
        }
        else if(PlayerPrefs.GetInt("ReplayIntro") == 2)
        {
            PlayerPrefs.SetInt("ReplayIntro", 0);
            // Must run before CurrentMenu is reassigned, because it flags the main menu, not the
            // level menu.
            CurrentMenu.GetComponent<MainMenu>().subMenuOpen = true;
            CurrentMenu = levelMenu;
            quickNext.SetActive(false);
            quickPrev.SetActive(false);
            levelMenu.GetComponent<LevelSelectMenu>().Load();
            // Focus lands on the level button whose index equals the active objective index.
            EventSystem.current.SetSelectedGameObject(levelMenu.GetComponent<LevelSelectMenu>().levelButtons[ObjectiveManager.i.activeObjectiveIndex]);
            planeandpilot.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("ReplayIntro") == 3)
        {
            PlayerPrefs.SetInt("ReplayIntro", 0);
            CurrentMenu.GetComponent<MainMenu>().subMenuOpen = true;
            CurrentMenu = customMenu;
            customplane.SetActive(true);
            customMenu.GetComponent<CustomGamesScreen>().Refresh();
            EventSystem.current.SetSelectedGameObject(custombutton);
            planeandpilot.SetActive(false);
        }
        else if (CurrentMenu.GetComponent<MainMenu>())
        {
            CurrentMenu.GetComponent<MainMenu>().Refresh();
        }
    }

    public void Start()
    {
        // CurrentMenu is both the old and the new menu here, so ShowMenu closes it and then leaves
        // it open.
        ShowMenu(CurrentMenu);
    }

    // Update is called once per frame
    public void Update()
    {
        Controller mostRecent = player.controllers.GetLastActiveController();

        Vector3 deltaMouse = Input.mousePosition - mpos;

        // selectedObject holds last frame's selection, so the sound plays once per change.
        if (selectedObject != EventSystem.current.currentSelectedGameObject)
        {
            AudioManager.PlayClipByName("Button Swap", SoundManager.GetVolumeSFX());
        }

        if(mostRecent != null)
        {
            switch (mostRecent.type)
            {
                case ControllerType.Keyboard:
                case ControllerType.Joystick:
                case ControllerType.Custom:
                    // With keyboard or pad last used, raycasting stays on only while the mouse
                    // moves or scrolls, so a resting cursor sends no pointer events to the menu.
                    if (deltaMouse == Vector3.zero && Input.mouseScrollDelta.y == 0)
                    {
                        g_raycast.enabled = false;
                    }
                    else
                    {
                        g_raycast.enabled = true;
                    }
                    break;

                case ControllerType.Mouse:
                    g_raycast.enabled = true;
                    break;
            }
        }

        // Cached for next frame's delta; on the first frame mpos is zero, so the delta is the
        // whole cursor position.
        mpos = Input.mousePosition;
        selectedObject = EventSystem.current.currentSelectedGameObject;
    }

    public void ShowMenu(Menu menu)
    {
        if (CurrentMenu != null)
        {
            CurrentMenu.IsOpen = false;
        }

        CurrentMenu = menu;
        CurrentMenu.IsOpen = true;
    }
}
