/*
 * Shows either a keyboard or a controller layout screen, choosing the one that matches player 0's
 * last active input device each time the menu is enabled, and hands control back to the main menu
 * through the manager on exit.
 */
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ControlsMenu : Menu {
    public GameObject controllerScreen;
    public GameObject keyboardScreen;
    public GameObject settingsButton;
    /// <summary>
    /// Rewired player 0, looked up again on every enable.
    /// </summary>
    Player p;
    public MenuManager manager;
    public Menu mainMenu;

    // Use this for initialization
    public void Start () {
    }

    public override void Update () {
        base.Update();
        // Update is called once per frame
    }

    public void ExitButton() {
        // Puts UI focus back on the settings button.
        EventSystem.current.SetSelectedGameObject(settingsButton);
        manager.ShowMenu(mainMenu);
    }

    public void KeyboardScreen() {
        controllerScreen.SetActive(false);
        keyboardScreen.SetActive(true);
    }

    public void JoypadScreen() {
        keyboardScreen.SetActive(false);
        controllerScreen.SetActive(true);
    }

    public void OnEnable() {
        p = ReInput.players.GetPlayer(0);
        Controller last = p.controllers.GetLastActiveController();
        // With no active controller yet, whichever screen was already shown stays.
        if(last != null) {
            // Only joysticks get the controller screen; keyboard, mouse and other types fall to
            // keyboard.
            if(last.type == ControllerType.Joystick) {
                JoypadScreen();
            } else {
                KeyboardScreen();
            }
        }
    }
}
