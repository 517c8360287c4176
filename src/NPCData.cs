/*
 * Holds the shared NPC list in a singleton, which NPCSpawn polls until it is set.
 */
using UnityEngine;
using UnityEngine.Networking;

// Data dùng chung cho npc

public class NPCData : Singleton<NPCData>
{
    public ListNPCInfo ListNPCInfo { get; set; }
}
