/*
 * A Menu page that only adds a countdown text reference.
 */
using UnityEngine.UI;

public class StartedMenuy : Menu {

	public Text countdownText;

}
