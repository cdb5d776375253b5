/*
 * Moves selection to nextElement when the button is clicked and, if shouldCloseOnHover is set,
 * when the pointer leaves it. Start finds the event system by object name when none is assigned,
 * then Setup wires the click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NavigationButton : MonoBehaviour, IPointerExitHandler {
    public bool shouldCloseOnHover;
    Button button;

    public float delay = 0.5f;
    [SerializeField]
    public Selectable nextElement;
    [SerializeField]
    EventSystem eventSystem;

    void Start()
    {
        if (!eventSystem)
            eventSystem = GameObject.Find("RewiredEventSystem").GetComponent<EventSystem>();

        Setup();
    }

    public void Setup()
    {
        button = gameObject.GetComponent<Button>();

        // Any missing part skips wiring silently; each call adds one more listener.
        if (button != null && nextElement != null && eventSystem != null)
        {
            button.onClick.AddListener(() => {
                eventSystem.SetSelectedGameObject(nextElement.gameObject, new BaseEventData(eventSystem));
            });
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (shouldCloseOnHover) {
            EventSystem.current.SetSelectedGameObject(nextElement.gameObject);
        }
    }
}
