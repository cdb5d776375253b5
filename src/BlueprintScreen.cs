/*
 * Shows the current plane's blueprint at one quality step and pages through the unlocked steps.
 * Load and the paging methods set index, clamp it to 0–6 and call Refresh, which swaps the
 * material and shows only the matching quality label. Disabling the screen re-shows the plane
 * model and restores the previous selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BlueprintScreen : Menu
{
	public GameObject BlueprintSpawnPoint;

	public GameObject[] qualityNames;

	public PlanesMenu menu;

	private int index;

	public void Load()
	{
		index = PlaneCollection.i.stats[menu.currentIndex].level - 1;
		index = Mathf.Clamp(index, 0, 6);
		Refresh();
	}

	public void Refresh()
	{
		SetBlueprint();
		SetQualityText();
	}

	public void SetBlueprint()
	{
		PlaneType type = PlaneCollection.i.stats[menu.currentIndex].type;
		string path = "Materials/" + type.ToString() + "/" + type.ToString();
		// Only the last quality label gets the _perfect material, so with seven labels index 6
		// loads it and 0–5 load _normal.
		if (index >= qualityNames.Length - 1)
		{
			path += "_perfect";
		}
		else
		{
			path += "_normal";
		}
		Material material = Resources.Load("Blueprints/BluePrints/" + path, typeof(Material)) as Material;
		BlueprintSpawnPoint.GetComponent<MeshRenderer>().material = material;
		if (index <= qualityNames.Length - 2)
		{
			// Lower steps grow more metallic by 0.2 per step, so index 3 sets 0.6.
			BlueprintSpawnPoint.GetComponent<MeshRenderer>().material.SetFloat("_Metallic", 0.2f * (float)index);
		}
	}

	public void SetQualityText()
	{
		for (int i = 0; i < qualityNames.Length; i++)
		{
			qualityNames[i].SetActive(false);
			if (index == i)
			{
				qualityNames[i].SetActive(true);
			}
		}
	}

	public void NextBp()
	{
		// Stops one below the plane's level, so a level-4 plane pages no higher than 3.
		if (index < PlaneCollection.i.stats[menu.currentIndex].level - 1)
		{
			index++;
		}
		index = Mathf.Clamp(index, 0, 6);
		Refresh();
	}

	public void PrevBp()
	{
		index--;
		index = Mathf.Clamp(index, 0, 6);
		Refresh();
	}

	public void ExitScreen()
	{
		if (menu.model)
		{
			menu.model.SetActive(true);
		}
		EventSystem.current.SetSelectedGameObject(prevSelected.gameObject);
	}

	public void OnDisable()
	{
		ExitScreen();
	}
}
