using UnityEngine;

public class SaveDataManager : MonoBehaviour
{
    public static SaveDataManager i;
    public SaveData save;
    public bool shouldSaveFirst;
	

    Resolution[] resolutions;
    System.Collections.Generic.List<int> refreshRates = new System.Collections.Generic.List<int>();

    void Awake(){
         //singleton setup
        if(!i){
            i = this;
            DontDestroyOnLoad(gameObject);
        }else
            Destroy(gameObject);//singleton code
    }
    void Start(){
        if(shouldSaveFirst)
            SaveData();//create Save file if none
		LoadData();
		LoadGraphicsSettings();
    }

    public void Update(){
    }

    public void SaveData(){
        //whatever loaded data I have now becomes the save
        save.missions = MissionManager.i.missions; //save all the missions
        save.planeStats = PlaneCollection.i.stats; //save all the planes
        save.weaponBaseStats = WeaponInitializer.i.loadedData; //save all the weaponstats
        save.settings = SettingsManager.i.loadedData; //save all the settings
        save.unlocks = ContentManager.i.loadedData; //save all the unlocks
        save.defaultStats = PlaneDefaults.i.defaultPlaneStats; //save all the defaults
        save.unusedSkins = PlaneCollection.i.unusedSkins;
        save.parts = PlaneCollection.i.parts;
        save.medals = ObjectiveManager.i.SaveMedals ();//save all the medals

        SaveLoad.Save(save);//save the data to a file
    }
    public void LoadData(){
        //load the file, instead of using what is currently loaded
        
        save = SaveLoad.Load();

        MissionManager.i.missions = save.missions; //load all the missions
        PlaneCollection.i.stats = save.planeStats; //load all the planes
        WeaponInitializer.i.loadedData = save.weaponBaseStats; //load all the weapons
        SettingsManager.i.loadedData = save.settings; //load all the settings
        ContentManager.i.loadedData = save.unlocks; //load all the unlocks
        CurrencyManager.i.wallet = save.wallet;//load the wallet
        PlaneDefaults.i.defaultPlaneStats = save.defaultStats; //load all the default planes
        PlaneCollection.i.unusedSkins = save.unusedSkins;
        PlaneCollection.i.parts = save.parts;
        ObjectiveManager.i.LoadMedals (save.medals); //load in the medals
    }

    public void SavePlanes(){
        //handles saving planeStats
        save.planeStats = PlaneCollection.i.stats;//copy the loaded planestats into the save
        SaveLoad.Save(save);
    }
    public void SaveSettingsData()
    {//handles saving settings data
        save.settings = SettingsManager.i.loadedData;
        SaveLoad.Save(save);
    }
    public void LoadGraphicsSettings()
    {
        //get resolutions, refreshrates, AA and all the graphics stuff
        
        resolutions = Screen.resolutions;
        
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (!refreshRates.Contains(resolutions[i].refreshRate))
                refreshRates.Add(resolutions[i].refreshRate);
            if(resolutions[i].height == Screen.currentResolution.height)
                if (resolutions[i].width == Screen.currentResolution.width)
                {
                    SettingsManager.i.loadedData.selectedResolution = i;
                }
        }
        QualitySettings.antiAliasing = SettingsManager.i.loadedData.AA;
        if (SettingsManager.i.loadedData.isTripBuf)
            QualitySettings.maxQueuedFrames = 3;
        else
            QualitySettings.maxQueuedFrames = 0;
        if (SettingsManager.i.loadedData.isAnisotropicFilter)
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
        else
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
        if (SettingsManager.i.loadedData.isvSynch)
            QualitySettings.vSyncCount = 1;
        else
            QualitySettings.vSyncCount = 0;//0 = no sync, 1 = Full, 2 = half
        Screen.SetResolution(resolutions[SettingsManager.i.loadedData.selectedResolution].width,
                            resolutions[SettingsManager.i.loadedData.selectedResolution].height,
                            SettingsManager.i.loadedData.isFullscreen,
                            refreshRates[SettingsManager.i.loadedData.refreshRate]);

        

    }
    
}
