/*
 * Plays a movie on this object's RawImage, with its sound through the required AudioSource.
 * Cancel, submit, space, a left click or the movie stopping loads the main menu.
 */
using UnityEngine;
using Rewired;

[RequireComponent(typeof(AudioSource))]
public class PlayIntroVideo : MonoBehaviour {

    public MovieTexture movie;
    AudioSource audio;
    Player p;
    /// <summary>
    /// Set before the first LoadMainMenu call, so input and the movie ending in the same frame
    /// can't request the menu twice.
    /// </summary>
    bool loading = false;

    void Start () {
        p = ReInput.players.GetPlayer(0);
        GetComponent<UnityEngine.UI.RawImage>().texture = movie;
        audio = GetComponent<AudioSource>();
        audio.clip = movie.audioClip;
        movie.Play();
        audio.Play();
       
    }
	
	void Update () {
		if(p.GetButtonDown("UICancel") || p.GetButton("UISubmit") || Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
        {
            if (!loading)
            {
                loading = true;
                LoadMainMenu();
            }
        }

        if(!loading && movie.isPlaying == false)
        {
            loading = true;
            LoadMainMenu();
        }
       
    }

    public void LoadMainMenu()
    {
        
        audio.Stop();
        LoadingScreen.show("MainMenu");
        
    }
}
