/*
 * Fills the sky around the player with pooled clouds chosen by the active objective's weather.
 * Rain cycles use rainCloudNames, night snow and plain night use nightCloudNames, and every other
 * cycle uses cloudNames. Start turns the spawner off when that weather has clouds disabled.
 * Otherwise CreateField places numTargets clouds at once and then starts MaintainField, which adds
 * one cloud per second for as long as the spawner runs. Every cloud is parented to cloudContainer
 * and recorded in targets.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class CloudSpawner : MonoBehaviour
{
    public float minTime;
    public float maxTime;
    public int yMin;
    public int yMax;
    [HideInInspector]
    public List<GameObject> targets;
    public Transform cloudContainer;

    public int numTargets;

    public string[] cloudNames;
    public string[] nightCloudNames;
    public string[] rainCloudNames;

    public void Start()
    {
        // Checked once. When clouds are off, the object is deactivated before any cloud or
        // coroutine is created.
        if (!ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().cloudsEnabled)
        {
            gameObject.SetActive(false);
            return;
        }

        CreateField();
    }

    public void CreateField()
    {
        targets = new List<GameObject>();

        GameObject newTarget;

        for (int i = 0; i < numTargets; i++)
        {
            // Each name array used by a branch needs at least one entry, because Random.Range(0,
            // Length) indexes it directly.
            if (ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight == WeatherComponent.DayNightCycle.NIGHT_RAIN ||
                ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight == WeatherComponent.DayNightCycle.DAY_RAIN)
            {
                newTarget = ObjectPool.instance.GetObjectForType(rainCloudNames[Random.Range(0, rainCloudNames.Length)], false, transform.position, transform.rotation);
            }
            else if (ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight == WeatherComponent.DayNightCycle.NIGHT_SNOW 
                || ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight == WeatherComponent.DayNightCycle.TIME_NIGHT)
            {
                newTarget = ObjectPool.instance.GetObjectForType(nightCloudNames[Random.Range(0, nightCloudNames.Length)], false, transform.position, transform.rotation);
            }
            else
            {
                newTarget = ObjectPool.instance.GetObjectForType(cloudNames[Random.Range(0, cloudNames.Length)], false, transform.position, transform.rotation);
            }

            // The x and z offsets fall within 1000 units of the world origin, not of the spawner;
            // y is replaced on the next line.
            newTarget.transform.position = Random.insideUnitSphere * 1000f;
            // Integer Random.Range excludes yMax, so a yMin of 200 and a yMax of 500 give heights
            // from 200 to 499.
            newTarget.transform.position = new Vector3(newTarget.transform.position.x,
            Random.Range(yMin, yMax),
            newTarget.transform.position.z);

            targets.Add(newTarget);

            newTarget.transform.SetParent(cloudContainer);
        }

        StartCoroutine(MaintainField());
    }

    public void Update()
    {
        // Keeps the spawner on the player every frame, so the clouds that MaintainField places
        // follow the player's position.
        transform.position = PlayerManager.Instance.transform.position;
    }

    public IEnumerator MaintainField()
    {
        GameObject newTarget;

        while (true)
        {
            // The weather is read again on every pass, so a cycle change affects later clouds.
            if (ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight == WeatherComponent.DayNightCycle.NIGHT_RAIN ||
                ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight == WeatherComponent.DayNightCycle.DAY_RAIN)
            {
                newTarget = ObjectPool.instance.GetObjectForType(rainCloudNames[Random.Range(0, rainCloudNames.Length)], false, transform.position, transform.rotation);
            }
            else if (ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight == WeatherComponent.DayNightCycle.NIGHT_SNOW 
                || ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight == WeatherComponent.DayNightCycle.TIME_NIGHT)
            {
                newTarget = ObjectPool.instance.GetObjectForType(nightCloudNames[Random.Range(0, nightCloudNames.Length)], false, transform.position, transform.rotation);
            }
            else
            {
                newTarget = ObjectPool.instance.GetObjectForType(cloudNames[Random.Range(0, cloudNames.Length)], false, transform.position, transform.rotation);
            }

            newTarget.transform.position = Random.insideUnitSphere * 1000f + transform.position;
            newTarget.transform.position = new Vector3(newTarget.transform.position.x,
            Random.Range(yMin, yMax),
            newTarget.transform.position.z);
            targets.Add(newTarget);

            newTarget.transform.SetParent(cloudContainer);

            // Nothing here removes entries, so targets grows by one each second.
            yield return new WaitForSeconds(1);
        }
    }
}
