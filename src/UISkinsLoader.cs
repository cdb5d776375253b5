/*
 * Applies the current preset's selected theme when the object is enabled. The theme value indexes
 * both skinMaterials and glassMaterials, so both arrays need one entry per theme in the same
 * order.
 */
using UnityEngine;

public class UISkinsLoader : MonoBehaviour
{
    public int index;

    public Material[] skinMaterials;
    public Material[] glassMaterials;
    private Material regularMat;
    private Material glassMat;

    public MeshRenderer[] renders;
    public MeshRenderer glassRender;

    public void OnEnable()
    {
        regularMat = skinMaterials[(int)PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].selectedTheme];
        glassMat = glassMaterials[(int)PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].selectedTheme];

        SetMaterials();
    }

    public void SetMaterials()
    {
        Material[] mats = new Material[2];
        mats[0] = regularMat;
        mats[1] = regularMat;

        foreach (Renderer render in renders)
        {
            // A renderer with several slots gets the theme material in two slots; a renderer with
            // one slot gets a single material.
            if (render.materials.Length >= 2) render.materials = mats;
            else render.material = regularMat;
        }

        if (glassRender != null) glassRender.material = glassMat;
    }
}
