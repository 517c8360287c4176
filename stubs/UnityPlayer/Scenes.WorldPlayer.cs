// Stand-in for the avatar prefab file (not available here): controller, input, nav-mesh walker, collider and click
// selection on the root (where the code looks them up), the skin with its four clothes part slots in body-position
// order, the nametag.
using System.Collections.Generic;
using Invector.vCharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Host;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static GameObject WorldPlayerPrefab()
        {
            GameObject root = Engine.CreatePrefab("WorldPlayer", typeof(WorldPlayer), typeof(vThirdPersonController), typeof(vThirdPersonInput),
                typeof(PlayerNavMesh), typeof(NavMeshAgent), typeof(Rigidbody), typeof(BoxCollider), typeof(WorldSelectPlayer));
            var player = root.GetComponent<WorldPlayer>();
            Set(player, "vController", root.GetComponent<vThirdPersonController>());
            Set(player, "navMesh", root.GetComponent<PlayerNavMesh>());
            Set(player, "worldSelectPlayer", root.GetComponent<WorldSelectPlayer>());
            // The input finds its controller and camera itself when it starts.
            var input = root.GetComponent<vThirdPersonInput>();
            foreach (string field in new[] { "cc", "tpCamera", "cameraMain" })
            {
                Set(input, field, null);
            }

            GameObject skin = Engine.CreatePrefab("skin", typeof(WorldPlayerSkin));
            skin.transform.SetParent(root.transform, false);
            var parts = new List<PartChange>();
            foreach (string name in new[] { "head", "upper", "lower", "foot" })
            {
                GameObject part = Engine.CreatePrefab(name, typeof(PartChange));
                part.transform.SetParent(skin.transform, false);
                ClothesOptions(part.GetComponent<PartChange>());
                parts.Add(part.GetComponent<PartChange>());
            }
            Set(player, "shopPartChange", parts);

            GameObject nameTag = Engine.CreatePrefab("nameTag", typeof(NameController));
            nameTag.transform.SetParent(root.transform, false);
            foreach (string field in new[] { "txtName", "txtLevel" })
            {
                ((Component)Field(typeof(WorldPlayer), field).GetValue(player)).transform.SetParent(nameTag.transform, false);
            }
            return root;
        }
    }
}
