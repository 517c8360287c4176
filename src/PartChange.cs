/*
 * Changes the mesh and materials on this object's SkinnedMeshRenderer to equip a body part.
 * LoadPart applies an entry from materialOptions and records which body position and item it
 * stands for, ResetPart restores materialDefault, and RemoveSkin drops the position's entry from
 * SkinManager.SkinUsers. Awake must run first, because the other methods use the renderer it
 * caches.
 */
using Common;
using Brirovel.Common.Enum;
using Shop;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PartChange : MonoBehaviour
{
    [SerializeField]
    private MaterialOption materialDefault;

    [SerializeField]
    private List<MaterialOption> materialOptions;    

    private SkinnedMeshRenderer _skinnedMeshRenderer;
    private List<Material> _materials;

    /// <summary>
    /// Starts at -1, which is also the value ResetIndex restores.
    /// </summary>
    public int Index { get; set; } = -1;
    public BodyPositionEnum BodypositionCurrent { get; set; }    
    public string ItemIdCurrent { get; set; }
  

    private void Awake()
    {
        _skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();      
        _materials = _skinnedMeshRenderer.materials.ToList<Material>();
    }

    public void LoadPart(int index, BodyPositionEnum bodypositionCurrent,string itemIdCurrent)
    {
        // The index is not range-checked, so a value outside 0..Count-1 throws from the list
        // indexer.
        MaterialOption selectedMaterialOption = materialOptions[index];
        _skinnedMeshRenderer.sharedMesh = selectedMaterialOption.mesh;
        _skinnedMeshRenderer.materials = selectedMaterialOption.materials.ToArray();     
        this.BodypositionCurrent = bodypositionCurrent;
        ItemIdCurrent = itemIdCurrent;
    }

    public void RemoveSkin(BodyPositionEnum bodypositionCurrent)
    {        
        // Only SkinManager's record changes; the renderer keeps its current mesh until ResetPart
        // runs.
        SkinManager.Instance.SkinUsers.Remove(bodypositionCurrent);
    }

    public void ResetPart()
    {       
        _skinnedMeshRenderer.sharedMesh = materialDefault.mesh;
        _skinnedMeshRenderer.materials = materialDefault.materials.ToArray();
    }  

    public void ResetIndex()
    {
        Index = -1;
    }
}
