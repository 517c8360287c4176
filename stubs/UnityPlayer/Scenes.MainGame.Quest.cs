// Stand-in for the avatar prefab's nav-mesh parts (prefab file not available here): the quests' "go" walks the own
// avatar to an NPC, so PlayerNavMesh, its NavMeshAgent and the Rigidbody sit on the avatar itself.
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Host;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillMainGame_Quest()
        {
            var avatar = (Component)Resources.Load("WorldPlayer", Engine.FindGameType("WorldPlayer"));
            Type navType = Engine.FindGameType("PlayerNavMesh");
            if (avatar.gameObject.GetComponent(navType) == null)
            {
                Set(avatar, "navMesh", avatar.gameObject.AddComponent(navType));
            }
            if (avatar.GetComponent<NavMeshAgent>() == null)
            {
                avatar.gameObject.AddComponent<NavMeshAgent>();
            }
            if (avatar.GetComponent<Rigidbody>() == null)
            {
                avatar.gameObject.AddComponent<Rigidbody>();
            }
        }
    }
}
