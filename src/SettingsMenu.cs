/*
 * Runs the settings screen. Sliders and toggles write straight into SettingsManager.i.loadedData,
 * and audio changes apply at once; saving happens when a submenu or the screen is left. At most
 * one panel is open: the Rewired control mapper, tracked by mapOpen, or one submenu in
 * currentsubMenu. ExitButton closes the mapper, then a submenu, one per press. Only when neither
 * is open does it save, restore the quick-select objects and return to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class SettingsMenu : Menu
{
    public GameObject startingButton;
    public Slider music;
    public Slider sfx;

    public Toggle zoom;         // auto
    public Toggle brake;        // toggle
    public Toggle special;      // skip
    public GameObject settingsButton;

    Player p;
    public MenuManager manager;
    public MainMenu mainMenu;

    public Rewired.UI.ControlMapper.ControlMapper map;

    public GameObject quickSelect;
    public GameObject quickSelectPrev;

    GameObject currentsubMenu;
    /// <summary>
    /// The button that opened the current panel. SetButton stores it and stops its Animator;
    /// closing a panel turns that Animator back on and moves selection back to the button.
    /// </summary>
    public GameObject button;

    /// <summary>
    /// True while the control mapper was opened through this menu; ExitButton checks it before
    /// anything else.
    /// </summary>
    bool mapOpen;

    public void Start()
    {
        p = ReInput.players.GetPlayer(0);

        // The starting button is selected only if this menu is already current when Start runs.
        if (manager.CurrentMenu == this)
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(startingButton);

        music.value = SettingsManager.i.loadedData.musicVolume;
        sfx.value = SettingsManager.i.loadedData.sfxVolume;
        brake.isOn = SettingsManager.i.loadedData.setThrottle;
    }

    public void DisableQuickSelect()
    {
        quickSelect.SetActive(false);
        quickSelectPrev.SetActive(false);
    }

    public void EnableQuickSelect()
    {
        quickSelect.SetActive(true);
        quickSelectPrev.SetActive(true);
    }

    public override void Update()
    {
        base.Update();
        // Cancel is read only while the animator is in its Open state.
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Open"))
            if (p.GetButtonDown("UICancel"))
                ExitButton();
    }

    public void ExitButton()
    {
        //If mapping controls
        if (mapOpen)
        {
            mapOpen = false;
            map.Close(true);
            _animator.SetBool("isControl",false);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(button);
            button.GetComponent<Animator>().enabled = true;
            return;
        }
            


        //If this is open and submenu exists
        if (currentsubMenu != null && currentsubMenu.activeInHierarchy)
        {
            button.GetComponent<Animator>().enabled = true;
            ExitSubMenu();
            return;
        }
        SaveSettings();
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(settingsButton);
        EnableQuickSelect();
        manager.ShowMenu(mainMenu);
    }

    /// <summary>
    /// Applies the volume at once and keeps it in loadedData, which is stored when SaveSettings
    /// runs.
    /// </summary>
    public void ChangeMusicVolume(float val)
    {
        AudioManager.SetMusicVolume(val);
        SettingsManager.i.loadedData.musicVolume = val;
    }

    public void ChangeSoundVolume(float val)
    {
        AudioManager.SetSFXVolume(val);
        SettingsManager.i.loadedData.sfxVolume = val;
    }

    public void MuteAll(bool val)
    {
        SettingsManager.i.loadedData.isMute = val;
        AudioManager.Mute(SettingsManager.i.loadedData.isMute);
    }

    public void ReplayIntro()
    {
        PlayerPrefs.SetInt("ReplayIntro", 1);
        LoadingScreen.show("IntroVideoScene");
    }

    public void Credits() 
    {
    }

    public void SaveSettings() 
    {
        SaveDataManager.i.SaveSettingsData();
    }

    /// <summary>
    /// These toggle handlers only change loadedData in memory; nothing is stored until SaveSettings
    /// runs.
    /// </summary>
    public void SetZoom(bool val)
    {
        SettingsManager.i.loadedData.automaticZoom = val;
    }

    public void SetBrake(bool val)
    {
        SettingsManager.i.loadedData.setThrottle = val;
    }

    public void FastSpecial(bool val)
    {
        SettingsManager.i.loadedData.skipSpecialScene = val;
    }

    public void SpaceMode(bool val)
    {
        SettingsManager.i.loadedData.classicAiming = val;
    }

    public void MouseControl(bool val)
    {
        SettingsManager.i.loadedData.mouseAim = val;
    }

    public void PlayerDN(bool val)
    {
        SettingsManager.i.loadedData.shouldShowPlayerDamageNumbers = val;
    }

    public void EnemyNumbers(bool val)
    {
        SettingsManager.i.loadedData.shouldShowEnemyDamageNumbers = val;
    }

    /// <summary>
    /// Closes whatever is open without saving. The submenu is hidden but currentsubMenu keeps its
    /// reference.
    /// </summary>
    public void backButton()
    {
        if (button != null)
            button.GetComponent<Animator>().enabled = true;

        if (currentsubMenu != null)
            currentsubMenu.SetActive(false);

        if (map.isOpen) {
            map.Close(false);
            mapOpen = false;
        }
    }

    public void SetButton(GameObject go)
    {
        button = go;
        button.GetComponent<Animator>().enabled = false;
    }

    public void EnableButtonAnimator()
    {
        button.GetComponent<Animator>().enabled = true;
    }

    /// <summary>
    /// Closes the mapper first if it is open, then toggles subMenu. Passing the open one closes it
    /// and clears currentsubMenu; any other replaces it. mapOpen is cleared in every case.
    /// </summary>
    public override void ToggleSubMenu(GameObject subMenu)
    {
        if(map.isOpen)
            map.Close(true);
            
        if (subMenu.activeInHierarchy)
        {
            subMenu.SetActive(false);
            currentsubMenu.SetActive(false);
            currentsubMenu = null;
        }
        else
        {
            if (currentsubMenu != null)
                currentsubMenu.SetActive(false);
            currentsubMenu = subMenu;
            Debug.Log("Here");
            subMenu.SetActive(true);

            Debug.Log(subMenu.activeInHierarchy.ToString());
        }
        mapOpen = false;
    }

    /// <summary>
    /// Saves settings before hiding the submenu, then returns selection to the button that opened
    /// it.
    /// </summary>
    public void ExitSubMenu()
    {
        if (currentsubMenu.activeInHierarchy)
        {
            SaveSettings();
            currentsubMenu.SetActive(false);
            currentsubMenu = null;
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(button);
        }
    }

    /// <summary>
    /// Toggles the mapper. Closing it clears currentsubMenu and returns selection to button.
    /// Opening it hides any open submenu first, so this method never leaves both showing.
    /// </summary>
    public void ToggleControlMapper(GameObject thisButton)
    {
        if (map.isOpen)
        {
            map.Close(true);
            currentsubMenu = null;
            mapOpen = false;
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(button);
        }
        else
        {
            if (currentsubMenu != null)
                currentsubMenu.SetActive(false);
            map.Open();
            mapOpen = true;
        }
    }
}
