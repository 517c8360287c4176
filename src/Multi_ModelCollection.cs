/*
 * Asset with a list of ModelData that can be read by index as the entry itself or as an "RS" path
 * plus the entry name.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
[CreateAssetMenu]
public class Multi_ModelCollection : ScriptableObject
{
    public List<ModelData> ModelPrefabs;

    const string ResourceContain = "RS";
    
    public string GetPrefabNameWithIndex(int index)
    {
        if (index < ModelPrefabs.Count)
            return Path.Combine(ResourceContain, ModelPrefabs[index].name);
        return "";
    }
    
    public ModelData GetPrefabWithIndex(int index)
    {
        // An index equal to or past Count gives null, and the name lookup gives an empty string in
        // the same case.
        if (ModelPrefabs.Count <= index)
            return null;
        return ModelPrefabs[index];
    }
}
