/*
 * Maps mouse clicks on this object to the menu: a left click raises stat index stat, a right click
 * lowers it, and other buttons do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickableObject : MonoBehaviour, IPointerClickHandler
{
	public PilotsMenu menu;

	public int stat;

	public void OnPointerClick(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Left)
		{
			menu.IncreaseStat(stat);
		}
		else if (eventData.button == PointerEventData.InputButton.Right)
		{
			menu.DecreaseStat(stat);
		}
	}
}
