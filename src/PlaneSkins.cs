using UnityEngine;
using Rewired;

public class PlaneSkins : MonoBehaviour
{
    public GameObject model;
    public Material [] decal;
    private PlaneType _type;
    public GameObject planeMesh;
    public GameObject blackMesh;

    public void Awake()
    {
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<LoadoutComponent>()) //if the objective has a plane loadout associated with it
        {
            LoadoutComponent t_loadout = ObjectiveManager.i.GetActiveObjective().GetComponent<LoadoutComponent>();

            if (PlayerManager.Instance == null)
            {
                if (t_loadout.objectiveLoadout.type != PlaneType.NONE)
                {
                    _type = t_loadout.objectiveLoadout.type; //load in the objective forced type
                }
                else
                {
                    _type = PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].type; //or just load in the last state the player was in
                }
            }
            else if (t_loadout.objectiveLoadout.type != PlaneType.NONE && PlayerManager.Instance.tagTeamActive == false)
            {
                _type = t_loadout.objectiveLoadout.type; //load in the objective forced type
            }
            else if (PlayerManager.Instance.tagTeamActive == true && t_loadout.tagTeamObjectiveLoadout[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].type != PlaneType.NONE)
            {
                _type = t_loadout.tagTeamObjectiveLoadout[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].type; //load in the objective forced type
            }
            else
            {
                _type = PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].type; //or just load in the last state the player was in
            }
        }
        else
        {
            _type = PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].type;
        }
        
        GameObject planeInit = Resources.Load("PlayerPlanes/" + Global.theme.ToString() + "/" + _type.ToString() + "_Plane", typeof(GameObject)) as GameObject;
        model = Instantiate(planeInit, transform.position, Quaternion.identity);
        model.name = "Plane";
        model.transform.SetParent(gameObject.transform);

        planeMesh = model.transform.Find(_type.ToString().ToLower() + "/" + _type.ToString().ToLower()).gameObject;
        blackMesh = model.transform.Find(_type.ToString().ToLower() + "/" + _type.ToString().ToLower() + "Black").gameObject;
    }

    public PlaneType GetPlaneType()
    {
        return _type;
    }

    public void Start()
    {
        if(model != null)
            SetDecal(0);
    }

    private void SetDecal(int val)
    {
    }
}
