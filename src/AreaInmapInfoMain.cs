/*
 * Asset that groups a list of area assets under one menu entry.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AreaInfoMain", menuName = "Item/AreaMain", order = 2)]
public class AreaInmapInfoMain : ScriptableObject
{
    public List<AreaInMapInfo> LstAreaMapInfo;
}
