/*
 * Draws a chosen mesh with a list of materials through the UI CanvasRenderer. It reapplies both on
 * enable and whenever inspector values change, in edit mode as well as play mode.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CanvasRenderer))]
[ExecuteInEditMode]
public class SetMeshMaterials : MonoBehaviour
{
    public Mesh TheMesh;
    public List<Material> Materials;

    private void ResetData()
    {
        var CR = GetComponent<CanvasRenderer>();
        CR.SetMesh(TheMesh);
        // materialCount is set before the loop so that every index passed to SetMaterial exists.
        CR.materialCount = Materials.Count;

        for (int i = 0; i < Materials.Count; i++)
        {
            CR.SetMaterial(Materials[i], i);
        }
    }

    private void OnEnable()
    {
        ResetData();
    }
    
    private void OnValidate()
    {
        ResetData();
    }
}
