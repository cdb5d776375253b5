/*
 * Plays a powerup image sequence on this object's renderer material, then hands off to a camera
 * animation. Load picks a resource folder from player 0's pilot, loads frame 00 and sets loaded,
 * after which Update puts the current texture on the material each frame. StartPlay runs Play,
 * which loads the following frames into the same field so Update shows them. When the frames run
 * out, Play resets the counter, sets Time.timeScale back to 1, starts the pilot's camera state and
 * deactivates this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ImageSequenceTextureArray : MonoBehaviour
{
    private UnityEngine.Object[]      objects;

    public string   sequenceFolder = "Sequence";
    public int      numberOfFrames = 48;

    private Texture texture;
    private Material goMaterial;
    private int      frameCounter;

	public string imageSequenceName;
	private string baseName;
	private bool loaded = false;
	public GameObject cam;

    void Awake()
    {
        // Renderer.material gives this renderer its own material instance, so texture swaps do not
        // affect other objects.
        goMaterial = GetComponent<Renderer>().material;
    }

	public IEnumerator Load() {
		loaded = true;
		// A pilot outside these six cases keeps the current sequenceFolder.
		switch (PlayerManager.Instance.players[0].GetComponent<Pilot>().pilot) {
		case Characters.ANDREA:
			sequenceFolder = "Sequence/Andrea/Andrea_Powerup";
			break;
		case Characters.EVA:
			sequenceFolder = "Sequence/Eva/Eva_Powerup";
			break;
		case Characters.HAYDE:
			sequenceFolder = "Sequence/Hayde/Hayde_Powerup";
			break;
		case Characters.HINA:
			sequenceFolder = "Sequence/Hina/Hina_Powerup";
			break;
		case Characters.ROB:
			sequenceFolder = "Sequence/Rob/Rob_Powerup";
			break;
		case Characters.SIL:
			sequenceFolder = "Sequence/Sil/Sil_Powerup";
			break;
		}
		// Frame resources are the folder path plus a two-digit number, so frame 0 is
		// Sequence/Andrea/Andrea_Powerup00 for Andrea.
		texture = (Texture) Resources.Load(sequenceFolder + "00", typeof(Texture));
		
		yield return null;
	}

    void Update()
    {
		if (!loaded) {
			return;
		}

        // Assigns the texture every frame, so Play only has to change the field.
        goMaterial.mainTexture = texture;
    }

    public void StartPlay()
    {
        // Started by name so StopCoroutine("Play") can refer to it.
        StartCoroutine("Play", Time.deltaTime);
    }
    
    IEnumerator PlayLoop(float delay)
    {
        yield return new WaitForSeconds(delay);
    }

    IEnumerator Play(float delay)
    {
        // Frame 00 comes from Load, so with 48 frames this loop loads 01 through 47, with
        // ToString("00") padding the number.
        while (frameCounter < numberOfFrames - 1)
        {
            frameCounter++;
            texture = (Texture) Resources.Load(sequenceFolder + frameCounter.ToString("00"), typeof(Texture));
            // Two end-of-frame waits keep each image for two rendered frames.
            yield return new WaitForEndOfFrame();

			yield return new WaitForEndOfFrame();
		}

        StopCoroutine("Play");
        frameCounter = 0;
		Time.timeScale = 1;
		switch (PlayerManager.Instance.players[0].GetComponent<Pilot>().pilot) {
		case Characters.ANDREA:
			cam.GetComponent<Animator>().Play ("Andrea");
			break;
		case Characters.EVA:
			cam.GetComponent<Animator>().Play ("Eva_Special");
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
		// Deactivating the object also stops its running coroutines.
		gameObject.SetActive(false);
    }
}
