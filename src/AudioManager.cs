/*
 * Static front for SoundManager. Start applies the saved SFX volume, music volume and mute flag
 * once, and the static methods let menus and gameplay change volume or play clips without holding
 * a reference.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public void Start()
    {        
        SoundManager.SetVolumeSFX(SettingsManager.i.loadedData.sfxVolume);
        SoundManager.SetVolumeMusic(SettingsManager.i.loadedData.musicVolume);
        SoundManager.Mute(SettingsManager.i.loadedData.isMute);
    }

    /// <summary>
    /// Reapplies both volumes from the saved data.
    /// </summary>
    public static void UpdateVolume(){
        SoundManager.SetVolumeSFX(SettingsManager.i.loadedData.sfxVolume);
        SoundManager.SetVolumeMusic(SettingsManager.i.loadedData.musicVolume);
    }

    public static void Mute(bool active){
        SoundManager.Mute(active);
    }

    public static void SetSFXVolume(float val){
        SoundManager.SetVolumeSFX(val);
    }

    public static void SetMusicVolume(float val){
        SoundManager.SetVolumeMusic(val);
    }

    public static void PlaySound(AudioClip clip, Vector3 pos){
        SoundManager.PlaySFX(clip);
    }

    public static void PlayClipByName(string name, float vol){
        // Plays a named clip at the given volume with ducking turned off.
        SoundManager.PlaySFX(name,false,0,vol, float.MaxValue, new Vector3(),null, SoundDuckingSetting.DoNotDuck);        
    }

    public static void LoopClip(AudioSource source, string name, bool tillDestroy = true){
        SoundManager.PlaySFXLoop(source.gameObject, name, tillDestroy);
    }

    /// <summary>
    /// Maps a menu index to a named music connection. Any index without a case, such as 7 or 11,
    /// falls through to default and starts nothing.
    /// </summary>
    public static void PlayBGMusicByIndex(int index){
        switch(index){
            case 0:
            SoundManager.PlayConnection("AvoidingLockon");
            break;

            case 1:
             SoundManager.PlayConnection("BogieNightmares");
            break;

             case 2:
             SoundManager.PlayConnection("Circut Bent");
            break;

             case 3:
             SoundManager.PlayConnection("HappyAt3000Rounds");
            break;

             case 4:
             SoundManager.PlayConnection("SoarThruDreams");
            break;

             case 5:
             SoundManager.PlayConnection("WarthogsOverAfrica");
            break;

             case 6:
             SoundManager.PlayConnection("Wee See Them");
            break;

            case 8:
            SoundManager.PlayConnection("AF-ORCHESTRAL THEME");
            break;

            case 9:
            SoundManager.PlayConnection("music box 01");
            break;
            case 10:
            SoundManager.PlayConnection("music box 02");
            break;
            default:
            break;
        }
    }
}
