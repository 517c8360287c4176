/*
 * Places the map's minigame NPCs once the shared data arrives. Start is a coroutine that polls
 * each frame until the NPCData singleton's list is set. LoadNPC then sorts the entries by name and
 * assigns each one to a fixed NPC slot by its position in that order. SetPosNPC copies the entry's
 * local position, Y rotation and id onto the scene NPC. It also stores the NPC's world position
 * and id in the matching map-info asset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class NPCSpawn : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the last instance that woke.
    /// </summary>
    public static NPCSpawn Instance;

    [Header("Typing Game")]
    [SerializeField] NPC objTypingOnline;
    [SerializeField] NpcInmapInfo soTypingOnline;
    [SerializeField] NPC objTypingOffline;
    [SerializeField] NpcInmapInfo soTypingOffline;
    [Header("Sailing Game")]
    [SerializeField] NPC objSailingGame;
    [SerializeField] NpcInmapInfo soSailingGame;
    [Header("Math Battle Game")]
    [SerializeField] NPC objMathBattle;
    [SerializeField] NpcInmapInfo soMathBattle;
    [Header("Ranking Typing")]
    [SerializeField] NPC objRankTyping;
    [SerializeField] NpcInmapInfo soRankTyping;
    [Header("Library")]
    [SerializeField] NPC objLibrary;
    [SerializeField] NpcInmapInfo soLibrary;
    private void Awake()
    {
        Instance = this;
    }
    private IEnumerator Start()
    {
        while (Singleton<NPCData>.Instance.ListNPCInfo == null)
        {
            yield return null;
        }

        LoadNPC();
    }

    void LoadNPC()
    {
        List<NPCInfo> listNpcInfos = Singleton<NPCData>.Instance.ListNPCInfo.listNPCs;
        // The sorted index chooses the slot, so the first name alphabetically goes to the online
        // typing NPC, and renaming an entry can move it to a different slot. Entries after the
        // sixth get no slot.
        listNpcInfos = listNpcInfos.OrderBy(x => x.name).ToList();
        for (int i = 0; i < listNpcInfos.Count; i++)
        {
            NPCInfo npcInfo = listNpcInfos[i];
            switch (i)
            {
                case 0:
                    SetPosNPC(objTypingOnline, npcInfo, soTypingOnline);
                    break;
                case 1:
                    SetPosNPC(objTypingOffline, npcInfo, soTypingOffline);
                    break;
                case 2:
                    SetPosNPC(objRankTyping, npcInfo, soRankTyping);
                    break;
                case 3:
                    SetPosNPC(objLibrary, npcInfo, soLibrary);
                    break;
                case 4:
                    if (objSailingGame)
                    {
                        SetPosNPC(objSailingGame, npcInfo, soSailingGame);
                    }
                    break;
                case 5:
                    SetPosNPC(objMathBattle, npcInfo, soMathBattle);
                    break;
            }
        }
    }

    private void SetPosNPC(NPC npc, NPCInfo npcInfo, NpcInmapInfo info)
    {
        if(npc != null)
        {
            npc.transform.localPosition = new Vector3((float)npcInfo.positionX, (float)npcInfo.positionY, (float)npcInfo.positionZ);
            npc.transform.localEulerAngles = new Vector3(0f, (float)npcInfo.rotateR, 0f);
            npc.Id = npcInfo.id;
            // World position is read after the local values are set, so it includes the parent's
            // transform.
            info.posInMap = npc.transform.position;
            info.IdNpc = npcInfo.id;
        }
    }
}
