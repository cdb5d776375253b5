/*
 * Makes a button's click move UI selection to one of two targets, chosen by the normalView flag.
 * Start finds an EventSystem if none is assigned and then wires the click. Update wires it again
 * whenever normalView differs from its value in the previous frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlaneViewNavigationButton : MonoBehaviour
{
    public PlanesMenu menu;
    bool normalView;
    bool cachedView;

    Button button;

    [SerializeField]
    public Selectable nextElement;

    [SerializeField]
    public Selectable nextElement2;

    [SerializeField]
    private EventSystem eventSystem;

    void Start()
    {
        if(!eventSystem)
        {
            // Looks up a scene object named EventSystem.
            eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        }
        Setup();
    }

    void Update()
    {
        if(normalView != cachedView)
        {
            Setup();
        }
        cachedView = normalView;
    }

    /// <summary>
    /// Each call adds a listener without removing earlier ones, so every listener added so far runs
    /// on a click.
    /// </summary>
    public void Setup()
    {
        button = gameObject.GetComponent<Button>();
        if(button != null && nextElement != null && eventSystem != null)
        {
            if(normalView)
            {
                button.onClick.AddListener(delegate {eventSystem.SetSelectedGameObject(nextElement.gameObject, new BaseEventData(eventSystem));});
            }
            else
            {
                button.onClick.AddListener(delegate {eventSystem.SetSelectedGameObject(nextElement2.gameObject, new BaseEventData(eventSystem));});
            }
        }
    }
}
