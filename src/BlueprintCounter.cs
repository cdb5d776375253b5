/*
 * Copies count into the linked text every frame, so any change to count shows on the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlueprintCounter : MonoBehaviour {
    public Text counter;
    public int count;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        counter.text = count.ToString();
	}
}
