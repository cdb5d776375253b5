/*
 * Settings panel shown from the pause menu. Its slider and toggle handlers write straight into
 * SettingsManager's loadedData, and volume and mute changes also go to AudioManager right away.
 * The data is saved through SaveDataManager when the panel is left, when a submenu is closed, or
 * when mouse aim changes. The panel tracks at most one open submenu in currentsubMenu, plus
 * whether the Rewired ControlMapper is open. Cancel closes the innermost layer first: the mapper,
 * then the submenu, then the panel itself. `button` is the entry that opened the current submenu;
 * its Animator is turned off while that submenu is open and turned back on when it is left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;
using Rewired.UI.ControlMapper;
using UnityEngine.SceneManagement;

public class IGSettingsMenu : Menu
{

    public Slider music;
    public Slider sfx;
    public Toggle zoom;
    public Toggle brake;
    public Toggle special;

    public GameObject settingsButton;
    Player p;

    public MenuManager manager;
    public ControlMapper map;
    public Menu pauseMenu;
    GameObject currentsubMenu;
    public GameObject button;

    bool mapOpen;

    // Start is called before the first frame update
    public void Start()
    {
        p = ReInput.players.GetPlayer(0);
        // Copies the saved volumes and toggles into the sliders and toggles so they match the data
        // when the panel is first shown.
        music.value = SettingsManager.i.loadedData.musicVolume;
        sfx.value = SettingsManager.i.loadedData.sfxVolume;
        zoom.isOn = SettingsManager.i.loadedData.automaticZoom;
        brake.isOn = SettingsManager.i.loadedData.setThrottle;
        special.isOn = SettingsManager.i.loadedData.skipSpecialScene;
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        // Cancel is only acted on once the animator has reached its Open state, so a press during
        // the opening or closing animation is ignored.
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Open") && p.GetButtonDown("UICancel")){
            ExitButton();
        }
    }

    public void ExitButton(){
        if(mapOpen){
            mapOpen = false;
            map.Close(true);
            _animator.SetBool("isControl", false);
            EventSystem.current.SetSelectedGameObject(button);
            button.GetComponent<Animator>().enabled = true;
        }else if(currentsubMenu != null && currentsubMenu.activeInHierarchy){
            button.GetComponent<Animator>().enabled = true;
            ExitSubMenu();
            return;
        }else{
            Debug.Log("Exiting the settings menu");
            // Settings are written to disk before control goes back to the pause menu, so leaving
            // with Cancel keeps every toggle change.
            SaveSettings();
            EventSystem.current.SetSelectedGameObject(settingsButton);
            manager.ShowMenu(pauseMenu);
        }
       
    }

    public void ChangeMusicVolume(float val){
        AudioManager.SetMusicVolume(val);
        SettingsManager.i.loadedData.musicVolume = val;
    }

    public void ChangeSoundVolume(float val){
        AudioManager.SetSFXVolume(val);
        SettingsManager.i.loadedData.sfxVolume = val;
    }

    /// <summary>
    /// The flag is stored first and then applied from the stored value, so the audio state and the
    /// saved data always agree.
    /// </summary>
    public void MuteAll(bool val){
        SettingsManager.i.loadedData.isMute = val;
        AudioManager.Mute(SettingsManager.i.loadedData.isMute);
    }

    public void ReplayIntro(){
        PlayerManager.Instance.PauseGame(false);
        PlayerPrefs.SetInt("ReplayIntro", 1);
        LoadingScreen.show("IntroVideoScene");
    }

    public void Credits(){

    }

    public void SaveSettings(){
        SaveDataManager.i.SaveSettingsData();
    }

    public void SetZoom(bool val){
        SettingsManager.i.loadedData.automaticZoom = val;
    }

    public void SetBrake(bool val){
        SettingsManager.i.loadedData.setThrottle = val;
    }

    public void FastSpecial(bool val){
        SettingsManager.i.loadedData.skipSpecialScene = val;
    }

    public void SpaceMode(bool val){
         SettingsManager.i.loadedData.classicAiming = val;
    }

    public void MouseControl(bool val){
        SettingsManager.i.loadedData.mouseAim = val;
        // Unlike the other toggles, which wait for the panel or a submenu to close, mouse aim is
        // saved as soon as it changes.
        SaveSettings();
    }

    public void PlayerDN(bool val){
        SettingsManager.i.loadedData.shouldShowPlayerDamageNumbers = val;
    }

    public void EnemyNumbers(bool val){
        SettingsManager.i.loadedData.shouldShowEnemyDamageNumbers = val;
    }
    /// <summary>
    /// Closes any open submenu and the mapper without saving; map.Close(false) is called here,
    /// while the other paths call map.Close(true).
    /// </summary>
    public void backButton(){
        if(button != null)
            button.GetComponent<Animator>().enabled = true;
         if(currentsubMenu != null)
            currentsubMenu.SetActive(false);
         if(map.isOpen){
            map.Close(false);
            mapOpen = false;
         }
    }

    public void SetButton(GameObject go){
        button = go;
        button.GetComponent<Animator>().enabled = false;
    }

    public void EnableButtonAnimator(){
        button.GetComponent<Animator>().enabled = true;
    }

    /// <summary>
    /// Closes the mapper first. Choosing the submenu that is already open closes it, and choosing
    /// another one hides the old submenu and shows the new one. mapOpen is cleared on every path.
    /// </summary>
    public override void ToggleSubMenu(GameObject subMenu){
        if(map.isOpen){
            map.Close(true);
        }
        if(subMenu.activeInHierarchy)
        {
            subMenu.SetActive(false);
            currentsubMenu.SetActive(false);
            currentsubMenu = null;
        }
        else 
        {
            if(currentsubMenu != null){
                currentsubMenu.SetActive(false);
            }
            currentsubMenu = subMenu;
            subMenu.SetActive(true);
        }
        mapOpen = false;
    }
       
    public void ExitSubMenu(){
        if (currentsubMenu.activeInHierarchy)
        {   SaveSettings();
            currentsubMenu.SetActive(false);
            currentsubMenu = null;
            EventSystem.current.SetSelectedGameObject(button);
        }
    }

    /// <summary>
    /// Opening the mapper hides the current submenu but keeps its reference; closing the mapper
    /// clears that reference and puts selection back on `button`.
    /// </summary>
    public void ToggleControlMapper(GameObject thisButton){
        if(map.isOpen){
            map.Close(true);
            currentsubMenu = null;
            mapOpen = false;
            EventSystem.current.SetSelectedGameObject(button);
        }else{
            if(currentsubMenu != null){
                currentsubMenu.SetActive(false);
            }
            map.Open();
            mapOpen = true;
        }
    }
}
