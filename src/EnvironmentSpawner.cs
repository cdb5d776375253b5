/*
 * At start, spawns one landscape prefab as a child of this object at its local origin. Objective
 * index 0 and objectives set to RANDOM get a random landscape, and any other objective uses the
 * landscape at the index of its Environments value, so the array must follow that enum's order.
 */
using UnityEngine;

public class EnvironmentSpawner : MonoBehaviour
{
    public GameObject[] landscapes;
    private void Start()
    {
        GameObject env;
        if (ObjectiveManager.i.activeObjectiveIndex == 0)
        {
            // Random.Range with integers leaves out the upper bound, so a random pick never lands
            // on any of the last four landscapes.
            env = Instantiate(landscapes[Random.Range(0, landscapes.Length - 4)], Vector3.zero, Quaternion.identity);
        }
        else
        {
            if (ObjectiveManager.i.GetActiveObjective().GetComponent<ObjectiveComponent>().environment == Environments.RANDOM)
            {
                env = Instantiate(landscapes[Random.Range(0, landscapes.Length - 4)], Vector3.zero, Quaternion.identity);
                env.transform.SetParent(gameObject.transform);
                env.transform.localPosition = Vector3.zero;
                return;
            }
            else
            {
                env = Instantiate(landscapes[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<ObjectiveComponent>().environment], Vector3.zero, Quaternion.identity);
            }
        }
        env.transform.SetParent(gameObject.transform);
        env.transform.localPosition = Vector3.zero;


    }
}
