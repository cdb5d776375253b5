using UnityEngine;

public class EventButtonDetails
{
	public string buttonTitle;
	public Sprite buttonBackground;
	public UnityEngine.Events.UnityAction action;
}

public class ModalPanelDetails
{
	public string title;
	public string question;
	public Sprite iconImage;
	public Sprite panelBackgroundImage;
	public EventButtonDetails button1Details;
	public EventButtonDetails button2Details;
}
