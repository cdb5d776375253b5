/*
 * Holds display, audio and control options as a plain serializable class, saved inside
 * SaveData.settings.
 */
using System;

[Serializable]
public class SettingsData
{
    /// <summary>
    /// Index into Screen.resolutions; at startup it is replaced with the index that matches the
    /// current screen size.
    /// </summary>
    public int selectedResolution;
    public bool isFullscreen;
    public int refreshRate;
    public bool isvSynch;
    public int AA;
    public bool isTripBuf;
    public bool isAnisotropicFilter;
    public float musicVolume;
    public float sfxVolume;
    public bool isMute;
    public bool automaticZoom;
    public bool setThrottle;
    public bool skipSpecialScene;
    public bool classicAiming;
    public bool mouseAim;//not necessarily for customs, but it is a setting for aiming
    public bool shouldShowPlayerDamageNumbers;
    public bool shouldShowEnemyDamageNumbers;
    public int language;
}
