/*
 * Makes a UI element the EventSystem's selected object when the pointer enters it, so mouse hover
 * and controller navigation share one highlight. The check skips reselecting what is already
 * selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectOnHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (EventSystem.current.currentSelectedGameObject != this.gameObject)
            EventSystem.current.SetSelectedGameObject(this.gameObject);
    }

    public void OnPointerExit(PointerEventData eventData) { }
}
