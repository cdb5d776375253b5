/*
 * Picks a plane's skin, glass, transparent and decal materials when it is enabled, applies them to
 * its renderers, and fades them in or out on request. On objectives 0 and 63, OnEnable takes the
 * index from the saved preset's theme. Elsewhere a player uses the objective loadout and anything
 * else uses the objective's enemy skin, and SetMaterials then assigns the chosen materials. The
 * two coroutines step material alpha frame by frame until a threshold is crossed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkinTransparency : MonoBehaviour {

    public bool isPlayer; 
    public Material[] decalMaterials;
    public Material[] skinMaterials;
    public Material[] glassMaterials;
    public Material[] transparentMaterials; 


    public Material decal;
    public Material regularMat;
    public Material glassMat;
    public Material transparentMat;

    public MeshRenderer[] renders;
    public MeshRenderer glassRender; 

    public void Awake()
    {
    }
    public void OnEnable()
    {
        // Players index the decal list held by SpriteManager rather than the inspector array.
        if(isPlayer)
        {
            decalMaterials = new Material[SpriteManager.i.decalList.Length];
            decalMaterials = SpriteManager.i.decalList;

        }

        // Objectives 0 and 63 use the saved preset's theme for player and enemy planes alike and
        // leave decal untouched. Glass and transparent are set only when their arrays have
        // entries.
        if(ObjectiveManager.i.activeObjectiveIndex == 0 || ObjectiveManager.i.activeObjectiveIndex == 63)
        {
            regularMat = skinMaterials[(int)PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].selectedTheme];
            if(glassMaterials.Length > 0)
            {
                glassMat = glassMaterials[(int)PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].selectedTheme];
            }
            if (transparentMaterials.Length > 0)
            {
                transparentMat = transparentMaterials[(int)PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].selectedTheme];
            }

        }
        else if(isPlayer)
        {
            // These four lookups do no length check, so a player plane needs an entry at the
            // loadout's theme and decal index in every array.
            regularMat = skinMaterials[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<LoadoutComponent>().objectiveLoadout.selectedTheme];
            glassMat = glassMaterials[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<LoadoutComponent>().objectiveLoadout.selectedTheme];
            transparentMat = transparentMaterials[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<LoadoutComponent>().objectiveLoadout.selectedTheme];
            decal = decalMaterials[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<LoadoutComponent>().objectiveLoadout.selectedDecal];

        }
        else
        {
            regularMat = skinMaterials[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<EnemyComponent>().enemySkin];
            if(glassMaterials.Length > 0)
            {
                glassMat = glassMaterials[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<EnemyComponent>().enemySkin];
            }
            if (transparentMaterials.Length > 0)
            {
                transparentMat = transparentMaterials[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<EnemyComponent>().enemySkin];
            }
            if (decalMaterials.Length > 0)
            {
                decal = decalMaterials[(int)ObjectiveManager.i.GetActiveObjective().GetComponent<EnemyComponent>().enemySkin];

            }


        }
            SetMaterials();
    }
    public void SetMaterials()
    {
        Material[] materials = new Material[2];
        materials[0] = regularMat;
        materials[1] = decal;
        foreach (MeshRenderer render in renders)
        {
            // Renderers with two or more slots get exactly [regularMat, decal]. Reading
            // render.materials returns per-renderer copies, so the player's decal colour, taken
            // from the selected preset's selectedColor, changes only this renderer.
            if (render.materials.Length >= 2)
            {
                render.materials = materials;
                if(isPlayer)
                {
                    render.materials[1].color = SpriteManager.i.decalColors[SaveDataManager.i.save.defaultStats[SaveDataManager.i.save.selectedPreset].selectedColor];
                }
            }
            else
            {
                render.material = regularMat;
            }
        }
        if (glassRender != null)
        {
            glassRender.material = glassMat;
        }
    }
    public IEnumerator IncreaseTransparency()
    {
        MeshRenderer[] childRenderers;
        childRenderers = GetComponentsInChildren<MeshRenderer>();

        foreach (Renderer rend in childRenderers)
        {

            // Each frame this moves alpha toward 1 by fixedDeltaTime of the remaining gap; with
            // 0.02, alpha goes from 0 to 0.02 and then to 0.0396. All child MeshRenderers, not
            // just renders, are faded one after another, and each then receives regularMat.
            while (rend.material.color.a <= .99f)
            {
                rend.material.color = Color.Lerp(rend.material.color, new Color(rend.material.color.r, rend.material.color.g, rend.material.color.b, 1f), Time.fixedDeltaTime);
                yield return null;
            }

            rend.material = regularMat;
        }
        if (glassRender != null)
            glassRender.material = glassMat;

        // This only delays the end of the coroutine by one second, so a caller yielding on it
        // waits that long.
        yield return new WaitForSeconds(1f); 

    }
    public IEnumerator ReduceTransparency()
    {

        Debug.Log("Here");
        foreach (Renderer rend in renders)
        {
            // Each renderer in renders is switched in turn to transparentMat and faded until alpha
            // drops below 0.1. Glass is switched to transparentMat and faded together with each
            // renderer.
            rend.material = transparentMat;
            if (glassRender != null)
                glassRender.material = transparentMat;

            while (rend.material.color.a >= .1f)
            {

                rend.material.color = Color.Lerp(rend.material.color, new Color(rend.material.color.r, rend.material.color.g, rend.material.color.b, 0f), Time.fixedDeltaTime);
                if (glassRender != null)
                    glassRender.material.color = Color.Lerp(glassRender.material.color, new Color(glassRender.material.color.r, glassRender.material.color.g, glassRender.material.color.b, 0f), Time.fixedDeltaTime);
                yield return null;
            }
        }
        yield return new WaitForSeconds(1f);

    }


}
