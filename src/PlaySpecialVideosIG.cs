/*
 * Plays a pilot's special-move video with its sound during a mission, then hands off to a camera
 * animation. Start picks the pilot, binds that pilot's movie to the RawImage and its audio clip to
 * the AudioSource, then deactivates the object. Each later activation binds the current pilot's
 * movie and sound again and replays both through OnEnable. Update ends playback by setting time
 * scale back to 1, playing the pilot's camera state and deactivating the object again.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

[RequireComponent(typeof(AudioSource))]
public class PlaySpecialVideosIG : MonoBehaviour
{
    public GameObject cam;
    MovieTexture movie;
    RawImage mat;
    AudioSource audio;
    public MovieTexture[] movies;
    Player p;
    int pilot;
    bool loading;

    // Start is called before the first frame update
    void Start()
    {
        p = ReInput.players.GetPlayer(0);
        AssignPlayer();
        // movies is indexed by pilot value, so it needs an entry for every pilot that can be
        // picked.
        movie = movies[pilot];
        GetComponent<RawImage>().texture = movie;
        audio = GetComponent<AudioSource>();
        audio.clip = movie.audioClip;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the active objective's PilotComponent when there is one. Without tag team it takes the
    /// component's fixed pilot, unless that is NONE. With tag team it takes the entry chosen by
    /// respawn count. Otherwise it falls back to the saved pilot. The tag-team index is
    /// Clamp01(respawns − 1): 0 or 1 respawns give entry 0, and 2 or more give entry 1.
    /// </summary>
    public void AssignPlayer()
    {
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>())
        {
            PilotComponent pc = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>();
            if (pc.pilot != Characters.NONE && !PlayerManager.Instance.tagTeamActive)
                pilot = (int)pc.pilot;
            else if (PlayerManager.Instance.tagTeamActive)
                pilot = (int)pc.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].tagTeamPilot;
            else
                pilot = SaveDataManager.i.save.selectedPilot;
        }
        else
            pilot = SaveDataManager.i.save.selectedPilot;
    }

    /// <summary>
    /// OnEnable runs once before Start, while movie and audio are still unset, which is why Play
    /// checks both for null. Each later activation picks the pilot again, so after a tag-team
    /// swap the current pilot's movie and sound play.
    /// </summary>
    public void OnEnable() {
        if (movie != null) {
            AssignPlayer();
            movie = movies[pilot];
            GetComponent<RawImage>().texture = movie;
            audio.clip = movie.audioClip;
        }
        Play();
    }

    public void Play() {
        if (movie != null) {
            movie.Stop();
            movie.Play();
        }

        if (audio != null) {
            audio.Stop();
            audio.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Once the movie stops, the camera state is picked from player 0's Pilot component. A
        // pilot without a case leaves the camera animator as it is.
        if (!movie.isPlaying)
        {
                Time.timeScale = 1;
                switch (PlayerManager.Instance.players[0].GetComponent<Pilot>().pilot)
            {
                    case Characters.ANDREA:
                        cam.GetComponent<Animator>().Play("Andrea");
                        break;
                    case Characters.EVA:
                        cam.GetComponent<Animator>().Play("Eva_Special");
                        break;
                    case Characters.HAYDE:
                        cam.GetComponent<Animator>().Play("Hayde_Special");
                        break;
                    case Characters.HINA:
                        cam.GetComponent<Animator>().Play("Hina_Special");
                        break;
                    case Characters.ROB:
                        cam.GetComponent<Animator>().Play("Rob_Special");
                        break;
                    case Characters.SIL:
                        cam.GetComponent<Animator>().Play("Sil_Special");
                        break;
            }
            gameObject.SetActive(false);
        }
    }
}
