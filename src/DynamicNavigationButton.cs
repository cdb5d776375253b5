/*
 * Makes a button's click select one of two targets depending on normalView. Each frame Update
 * compares normalView with the previous frame's value and runs Setup again when it changes. Setup
 * adds a click listener that selects nextElement when normalView is true and nextElement2
 * otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DynamicNavigationButton : MonoBehaviour
{
	public bool normalView;

	private bool cachedView;

	private Button button;

	[SerializeField]
	public Selectable nextElement;

	[SerializeField]
	public Selectable nextElement2;

	[SerializeField]
	private EventSystem eventSystem;

	private void Start()
	{
		if (!eventSystem)
		{
			// With no event system assigned, it looks one up by the GameObject name
			// "RewiredEventSystem".
			eventSystem = GameObject.Find("RewiredEventSystem").GetComponent<EventSystem>();
		}
		Setup();
	}

	private void Update()
	{
		if (normalView != cachedView)
		{
			Setup();
		}
		cachedView = normalView;
	}

	public void Setup()
	{
		button = base.gameObject.GetComponent<Button>();
		if (button != null && nextElement != null && eventSystem != null)
		{
			if (normalView)
			{
				button.onClick.AddListener(delegate
				{
					eventSystem.SetSelectedGameObject(nextElement.gameObject, new BaseEventData(eventSystem));
				});
			}
			else
			{
				button.onClick.AddListener(delegate
				{
					eventSystem.SetSelectedGameObject(nextElement2.gameObject, new BaseEventData(eventSystem));
				});
			}
		}
	}
}
