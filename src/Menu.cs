/*
 * Base for menu panels driven by an Animator: IsOpen reads and writes its IsOpen bool. Each frame
 * Update turns the CanvasGroup's interaction and raycast blocking off while the animator is in
 * Closed or MainMenuEmpty, and on otherwise. Awake caches both components and starts the panel
 * non-interactive. The sub-menu helpers flip a GameObject's active state, and SetCurrent
 * re-selects the focused object at the end of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Menu : MonoBehaviour
{
	[HideInInspector] public Animator _animator;
	CanvasGroup _canvasGroup;
	public Selectable prevSelected;

	public bool IsOpen{
		get { return _animator.GetBool ("IsOpen"); }
		set { _animator.SetBool ("IsOpen", value); }
	}

	public virtual void Awake(){
		_animator = GetComponent<Animator> ();
		_canvasGroup = GetComponent<CanvasGroup> ();
		if (_canvasGroup) {
			_canvasGroup.blocksRaycasts = false;
			_canvasGroup.interactable = false;
		}


		RectTransform rectTransform = GetComponent<RectTransform> ();
	}

	public virtual void Update(){
		// Panels without a CanvasGroup skip the interaction toggling entirely.
		if (!_canvasGroup)
			return;

		if (_animator.GetCurrentAnimatorStateInfo (0).IsName ("Closed") || _animator.GetCurrentAnimatorStateInfo (0).IsName ("MainMenuEmpty")) {
			//stop all raycasts and button interactions.
			_canvasGroup.interactable = false;
			_canvasGroup.blocksRaycasts = false;
		} else {
			_canvasGroup.interactable = true;
			_canvasGroup.blocksRaycasts = true;
		}
	}

	public virtual void ToggleSubMenu(GameObject subMenu){
		if (subMenu.activeInHierarchy) {
			subMenu.SetActive (false);
		} else {
			subMenu.SetActive (true);
		}
	}

	public virtual void EnableSubMenu(GameObject subMenu){
		if (!subMenu.activeInHierarchy) {
			subMenu.SetActive (true);
		}
	}

	public virtual void DisableSubMenu(GameObject subMenu){
		if (subMenu.activeInHierarchy) {
			subMenu.SetActive (false);
		}
	}

	public virtual void SetCurrent(){
		if (EventSystem.current == null)
			return;
		GameObject current = EventSystem.current.currentSelectedGameObject;
		// Clearing the selection now and restoring it at the end of the frame makes the
		// EventSystem deselect and then select the same object again.
		EventSystem.current.SetSelectedGameObject(null);
		StartCoroutine (SetCurrentDelayed (current));
	}

	protected IEnumerator SetCurrentDelayed(GameObject current)
	{
		// Wait till the end of the frame.
		yield return new WaitForEndOfFrame ();
		EventSystem.current.SetSelectedGameObject(current);
	}
}
