/*
 * Asset holding an ordered list of ModelData that can be looked up by index, either as the entry
 * itself or as a path under "RS".
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
[CreateAssetMenu]
public class ModelCollection : ScriptableObject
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
        // An empty list or an index that is negative or past the end gives null instead of
        // throwing.
        if (ModelPrefabs.Count == 0 || (index < 0 || index >= ModelPrefabs.Count))
            return null;
        return ModelPrefabs[index];
    }
}
