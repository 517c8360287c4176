/*
 * Pairs a mesh with the materials that go on a renderer alongside it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MaterialOption
{
    public Mesh mesh;
    public List<Material> materials;
}
