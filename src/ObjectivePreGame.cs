/*
 * Fills the pre-mission screen from the active objective and gives the start button focus. The
 * screen shows the pilot name image, the mission number and texts, the time limit, the player's
 * plane and the ally plane slots. StartGame starts PlayerManager's CountDown coroutine by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ObjectivePreGame : Menu
{
    public Sprite[] pilotPlanes;

    #region objectiveInfo

    public Image pilotName;
    public Text missionNumber;
    public Text missionName;
    public Text missionDesc;
    public Text missionObjective;
    public Text timeLimit;


    public Image pilotPlane;
    public Image[] allyPlanes;
    public Sprite empty;

    public GameObject startButton;

    #endregion

    public void StartGame()
    {
        PlayerManager.Instance.StartCoroutine("CountDown");
    }

    public void Start()
    {
        Load();
    }

    public void Load()
    {
        // Objectives at index 0 and 63 leave the screen as it is.
        if (ObjectiveManager.i.activeObjectiveIndex != 0 && ObjectiveManager.i.activeObjectiveIndex != 63)
        {
            EventSystem.current.SetSelectedGameObject(startButton);

            // The pilot's enum value indexes both pilotNames and pilotPlanes, so both arrays must
            // follow the Characters order.
            pilotName.sprite = SpriteManager.i.pilotNames[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().pilot];

            missionNumber.text = ObjectiveManager.i.activeObjectiveIndex.ToString();
            // Uses the GameObject name, which ObjectiveComponent keeps equal to Name in the
            // editor.
            missionName.text = ObjectiveManager.i.GetActiveObjective().name;
            missionDesc.text = ObjectiveManager.i.GetActiveObjective().Description;
            missionObjective.text = ObjectiveManager.i.GetActiveObjective().UnlockedDescription;
            timeLimit.text = "Time Limit: " + ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().levelTime;

            pilotPlane.sprite = pilotPlanes[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().pilot];

            //reset ally planes
            allyPlanes[0].sprite = empty;
            allyPlanes[1].sprite = empty;

            if (ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().allyPilots.Length != 0)
            {
                // The slots are cleared first so allies from an earlier objective do not remain;
                // allyPilots must not be longer than allyPlanes.
                for (int i = 0; i < ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().allyPilots.Length; i++)
                {
                    allyPlanes[i].sprite = pilotPlanes[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().allyPilots[i]];
                }
            }
        }
    }
}
