/*
 * Serializable records for NPC placement: a list wrapper, plus each NPC's id, name, map id,
 * position and Y rotation in degrees.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class ListNPCInfo
{
    public List<NPCInfo> listNPCs;
}
[System.Serializable]
public class NPCInfo
{
    public string id;
    public string name;
    
    public string mapId;

    public double positionX;
    public double positionY;
    public double positionZ;
    
    public double rotateR;
}
