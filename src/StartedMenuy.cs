using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rewired; 
using Facepunch.Steamworks;

public class StartedMenuy : Menu {

	public Text countdownText;

}
