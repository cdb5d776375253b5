/*
 * Steps the player through the active objective's tutorial messages one at a time, with
 * messageIndex marking the current one. For each message it sets the can* flags that gate turning,
 * throttle, weapons and other features, has TutorialTextTyper type the text, and moves on after a
 * timeout or once the player has held the requested action long enough, as measured by the *Time
 * fields. Update checks those timers on every frame and refreshes the on-screen input hints, which
 * ShowGlyphs fills from Rewired mappings for keyboard or joystick. When the messages run out, or a
 * message asks for it, control goes back to the HUD menu.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rewired;
using UnityEngine.UI;

public class TutorialManager : Menu {

	/// <summary>
	/// Set in Awake to the most recent instance and exposed through Instance.
	/// </summary>
	private static TutorialManager instance;

	public static TutorialManager Instance {
		get { return instance; }
	}
	public int messageIndex;

	public List<TutorialMessage> tutorial;
	public MenuManager menuManager;
	public Menu hud;

	private bool isSpecialThing;

	/// <summary>
	/// These *Time fields are compared with the current message's timeforActionCompleted; this
	/// class only reads them and resets them to zero after it advances.
	/// </summary>
	public float turnPressTime;
	[HideInInspector]
	public bool canTurn = true;
	public float throttlePressTime;
	[HideInInspector]
	public bool canThrottle = true;
	public float weaponUseTime;
	[HideInInspector]
	public bool canUseWeapons = true;
	public float specialUseTime;
	[HideInInspector]
	public bool canUseSpecial = true;
	public float barrelRollTime;
	[HideInInspector]
	public bool canBarrelRoll = true;
	public float sharpTurnTime;
	[HideInInspector]
	public bool canSharpTurn = true;
	[HideInInspector]
	public bool canEnemySpawn = true;

	// help options
	[HideInInspector]
	public string showGlyphHelpForAction = null;
	/// <summary>
	/// Action names that ShowGlyphs turns into hints in the top and bottom slots; null or empty
	/// hides that slot.
	/// </summary>
	[HideInInspector]
	public string showGlyphHelpForActionSecondary = null;
	public Sprite emptySprite;
	/// <summary>
	/// Index 0 serves the top hint and index 1 the bottom one, so both arrays need at least two
	/// entries.
	/// </summary>
	public Text[] keyboardDialoge;
	public Image[] joystickGlyph;
	public GameObject topGlyphObject;
	public GameObject bottomGlyphObject;

	public override void Awake()
    {
        instance = this;

        showGlyphHelpForAction = null;
        showGlyphHelpForActionSecondary = null;

        base.Awake();

        // When the objective has a TutorialComponent, its list replaces the inspector one; ToList
        // copies the list but not the messages, so resetting hasSpoken below also resets the
        // component's own entries.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<TutorialComponent>()) {
        	tutorial = new List<TutorialMessage>();
        	tutorial = ObjectiveManager.i.GetActiveObjective().GetComponent<TutorialComponent>().tutorial.ToList();
            // Applies the current message's restrictions at once; this indexes
            // tutorial[messageIndex], so messageIndex must lie within the list.
            CheckDisabledElements();
        }
        
        foreach (TutorialMessage message in tutorial) {
        	message.hasSpoken = false;
        }
    }

	/// <summary>
	/// Only the count of messages is used: an empty list goes straight back to the HUD, and any
	/// other list restarts the tutorial from its first entry.
	/// </summary>
	public void LoadMessages(List<TutorialMessage> messages) {
		if (messages.Count == 0) {
			FinishedDialogue();
			return;
		}

		messageIndex = 0;
		CheckDisabledElements();
	}

	public void StartNextMessage() {
		StartCoroutine(NextMessage(tutorial));
	}

	/// <summary>
	/// Shows the current message if the typer has finished the previous one, waits for its timeout
	/// and then moves messageIndex on; the index changes only after that wait, so Update keeps
	/// checking the same message in the meantime.
	/// </summary>
	public IEnumerator NextMessage(List<TutorialMessage> messages) {
		CheckDisabledElements();
		
		if (TutorialTextTyper.Instance.typed == true) {
			if (messageIndex >= messages.Count) {
				FinishedDialogue();
				yield break;
			}
			TutorialTextTyper.Instance.Type(messages[messageIndex]);
		}

		yield return new WaitForSeconds(messages[messageIndex].timeforTimeout);

		messageIndex++;

		if (messageIndex >= messages.Count) {
			FinishedDialogue();
			yield break;
		}

		// A TIMEOUT message chains on its own; any other kind waits for CheckKeyPressAdvancements
		// to call StartNextMessage, unless the message that just ended asks to return to the HUD
		// first.
		if (messages[messageIndex].startingTrigger == TutorialStartTriggers.TIMEOUT) {
			StartCoroutine(NextMessage(messages));
		} else {
			if (messages[messageIndex-1].shouldReturnToHudAfter) {
				FinishedDialogue();
			}
		}
	}

	public void FinishedDialogue() {
		menuManager.ShowMenu(hud);
	}

	public override void Update() {
		base.Update();

		// The Count check keeps messageIndex in range once the tutorial has run past its last
		// message.
		if (tutorial.Count != 0 && tutorial.Count > messageIndex) {
			// Only held-button and special-charge messages wait on player input; for all other
			// messages the hints are cleared.
			if (tutorial[messageIndex].startingTrigger == TutorialStartTriggers.BUTTONHELD || tutorial[messageIndex].startingTrigger == TutorialStartTriggers.SPECIALCHARGE) {
				CheckKeyPressAdvancements();
			} else {
				showGlyphHelpForAction = null;
				showGlyphHelpForActionSecondary = null;
			}
		}
		// Runs on every frame, so the hint slots follow the device used most recently.
		ShowGlyphs();
	}

	/// <summary>
	/// Each flag is set both ways, so restrictions from the previous message never carry over; a
	/// message with no elementsToDisable enables everything.
	/// </summary>
	public void CheckDisabledElements() {
		if (tutorial[messageIndex].elementsToDisable.Contains(DisabledElements.TURNING)) {
			canTurn = false;
		} else {
			canTurn = true;
		}
		if (tutorial[messageIndex].elementsToDisable.Contains(DisabledElements.THROTTLE)) {
			canThrottle = false;
		} else {
			canThrottle = true;
		}
		if (tutorial[messageIndex].elementsToDisable.Contains(DisabledElements.WEAPONS)) {
			canUseWeapons = false;
		} else {
			canUseWeapons = true;
		}
		if (tutorial[messageIndex].elementsToDisable.Contains(DisabledElements.SPECIAL)) {
			canUseSpecial = false;
		} else {
			canUseSpecial = true;
		}
		if (tutorial[messageIndex].elementsToDisable.Contains(DisabledElements.BARRELROLL)) {
			canBarrelRoll = false;
		} else {
			canBarrelRoll = true;
		}
		if (tutorial[messageIndex].elementsToDisable.Contains(DisabledElements.SHARPTURNS)) {
			canSharpTurn = false;
		} else {
			canSharpTurn = true;
		}
		if (tutorial[messageIndex].elementsToDisable.Contains(DisabledElements.ENEMYSPAWNER)) {
			canEnemySpawn = false;
		} else {
			canEnemySpawn = true;
		}
	}

	/// <summary>
	/// Each block matches action names in actionsToBeCompleted, and later blocks overwrite the hint
	/// names, so when several actions are listed the last matching block sets the glyphs. A block
	/// advances once its timer reaches timeforActionCompleted; for example, a target of 2 with
	/// weaponUseTime at 2.1 starts the next message.
	/// </summary>
	public void CheckKeyPressAdvancements() {
		if (tutorial[messageIndex].actionsToBeCompleted.Contains("UseSpecial")) {
			showGlyphHelpForAction = "UseSpecial";
			showGlyphHelpForActionSecondary = null;
			isSpecialThing = false;

			if (tutorial[messageIndex].timeforActionCompleted <= specialUseTime) {
				showGlyphHelpForAction = null;
				StartNextMessage();
				// The timer is zeroed so that the same check does not start another message while
				// messageIndex still points at this one.
				specialUseTime = 0;
			}
		}
		if (tutorial[messageIndex].actionsToBeCompleted.Contains("Fire")) {
			showGlyphHelpForAction = "Fire";
			showGlyphHelpForActionSecondary = null;
			isSpecialThing = false;

			if (tutorial[messageIndex].timeforActionCompleted <= weaponUseTime) {
				showGlyphHelpForAction = null;
				StartNextMessage();
				weaponUseTime = 0;
			}
		}

		// Both turn actions show the MoveHorizontal hint in both slots.
		if (tutorial[messageIndex].actionsToBeCompleted.Contains("MoveHorizontal") || tutorial[messageIndex].actionsToBeCompleted.Contains("AimHorizontal")) {
			showGlyphHelpForAction = "MoveHorizontal";
			showGlyphHelpForActionSecondary = "MoveHorizontal";
			isSpecialThing = true;

			if (tutorial[messageIndex].timeforActionCompleted <= turnPressTime) {
				showGlyphHelpForAction = null;
				showGlyphHelpForActionSecondary = null;
				StartNextMessage();
				turnPressTime = 0;
			}
		}
		if (tutorial[messageIndex].actionsToBeCompleted.Contains("Accelerate") || tutorial[messageIndex].actionsToBeCompleted.Contains("Decellerate")) {
			showGlyphHelpForAction = "Accelerate";
			showGlyphHelpForActionSecondary = "Decellerate";
			isSpecialThing = false;

			if (tutorial[messageIndex].timeforActionCompleted <= throttlePressTime) {
				showGlyphHelpForAction = null;
				showGlyphHelpForActionSecondary = null;
				StartNextMessage();
				throttlePressTime = 0;
			}
		}
		if (tutorial[messageIndex].actionsToBeCompleted.Contains("Roll Left") || tutorial[messageIndex].actionsToBeCompleted.Contains("Roll Right")) {
			showGlyphHelpForAction = "Roll Left";
			showGlyphHelpForActionSecondary = "Roll Right";
			isSpecialThing = false;

			// With sharp turns disabled the roll is timed by barrelRollTime; otherwise
			// sharpTurnTime measures it.
			if (tutorial[messageIndex].elementsToDisable.Contains(DisabledElements.SHARPTURNS)) {
				if (tutorial[messageIndex].timeforActionCompleted <= barrelRollTime) {
					showGlyphHelpForAction = null;
					showGlyphHelpForActionSecondary = null;
					StartNextMessage();
					barrelRollTime = 0;
				}
			} else {
				Debug.Log(sharpTurnTime.ToString());
				if (tutorial[messageIndex].timeforActionCompleted <= sharpTurnTime) {
					showGlyphHelpForAction = null;
					showGlyphHelpForActionSecondary = null;
					StartNextMessage();
					sharpTurnTime = 0;
				}
			}

		}
	}

	void ShowGlyphs() {

		// Hints follow the device used most recently: mouse use shows keyboard keys, and when
		// nothing has been used yet the first joystick is preferred over the keyboard.
		Player player = ReInput.players.GetPlayer(0);
		Controller controller = player.controllers.GetLastActiveController();
		if (controller == null || controller.type == ControllerType.Mouse) {
			if (controller != null && controller.type == ControllerType.Mouse) {
				controller = player.controllers.Keyboard;
			} else if (player.controllers.joystickCount > 0) {
				controller = player.controllers.Joysticks[0];
			} else {
				controller = player.controllers.Keyboard;
			}
		}

		// display the first glyph
		if (!string.IsNullOrEmpty(showGlyphHelpForAction)) {
			InputAction action = ReInput.mapping.GetAction(showGlyphHelpForAction);
			topGlyphObject.SetActive(true);

			if (action != null) {
				ShowGlyphHelp(player, controller, action, 0);
			}
		} else {
			// turn off glyphs
			topGlyphObject.SetActive(false);
			keyboardDialoge[0].text = null;
			joystickGlyph[0].sprite = emptySprite;
		}

		// and the second one
		if (!string.IsNullOrEmpty(showGlyphHelpForActionSecondary)) {
			InputAction action = ReInput.mapping.GetAction(showGlyphHelpForActionSecondary);
			bottomGlyphObject.SetActive(true);

			if (action != null) {
				ShowGlyphHelp(player, controller, action, 1);
			}
		} else {
			// turn off glyphs
			bottomGlyphObject.SetActive(false);
			keyboardDialoge[1].text = null;
			joystickGlyph[1].sprite = emptySprite;
		}
	}

	/// <summary>
	/// Fills slot arrySlot (0 for top, 1 for bottom) with a joystick glyph or a keyboard sentence
	/// for the action; other controller types leave the slot unchanged.
	/// </summary>
	void ShowGlyphHelp(Player p, Controller controller, InputAction action, int arrySlot) {
		if (p == null || controller == null || action == null) { return; }

		// get the mapping
		ActionElementMap aem = p.controllers.maps.GetFirstElementMapWithAction(controller, action.id, true);

		// this is a special case where we want to look up negative inputs to instead of positive ones
		// which changes what the glyph should show
		if (arrySlot == 1 && controller.type == ControllerType.Keyboard) {
			IEnumerable<ActionElementMap> secondaryElements = p.controllers.maps.ButtonMapsWithAction(ControllerType.Keyboard, showGlyphHelpForActionSecondary, false);
			// The loop keeps the last keyboard button map that pushes the axis in either
			// direction, so the bottom slot shows that key rather than the first match.
			foreach (ActionElementMap thisActionMap in secondaryElements) {
				if (thisActionMap.axisContribution == Pole.Negative) {
					aem = thisActionMap;
				} else if (thisActionMap.axisContribution == Pole.Positive) {
					aem = thisActionMap;
				}
			}
		}
		// When the action has no mapping on this device, the slot keeps whatever it showed before.
		if (aem == null) { return; }

		// set the info
		if (controller.type == ControllerType.Joystick) {
			var jCont = controller as Joystick;
			Sprite sprite = ControllerGlyphs.GetGlyph(jCont.hardwareTypeGuid, aem.elementIdentifierId, aem.axisRange);
			// A missing glyph blanks the sprite but leaves the label text as it was.
			if (sprite == null) {
				joystickGlyph[arrySlot].sprite = emptySprite;
				return;
			}
			joystickGlyph[arrySlot].sprite = sprite;
			keyboardDialoge[arrySlot].text = action.descriptiveName.ToString();

		} else if (controller.type == ControllerType.Keyboard) {
			string actionInfo = action.descriptiveName;
			string keycode = aem.keyCode.ToString();
			// Axis actions name the direction; for example, an action described as Throttle with
			// no positive name, mapped positively to W, reads "Throttle + is assigned to W".
			if (action.type == InputActionType.Axis) {
				if (aem.axisContribution == Pole.Positive) {
					actionInfo = (!string.IsNullOrEmpty(action.positiveDescriptiveName)) ? action.positiveDescriptiveName : action.descriptiveName + " +";
				} else {
					actionInfo = (!string.IsNullOrEmpty(action.negativeDescriptiveName)) ? action.negativeDescriptiveName : action.descriptiveName + " -";
				}
			}
			keyboardDialoge[arrySlot].text = actionInfo + " is assigned to " + keycode;
			joystickGlyph[arrySlot].sprite = emptySprite;
		}
	}
}
