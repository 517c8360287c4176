// Stand-in for the avatar prefab's outfit parts (prefab file not available here): a part per body position, which
// the avatar wears and which give the game its record of the own outfit.
using System.Collections;
using UnityEngine;
using UnityEngine.Host;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillMainGame_Outfit()
        {
            Component avatar = Resources.Load<GameObject>("WorldPlayer").GetComponent(Engine.FindGameType("WorldPlayer"));
            if (((IList)Value(avatar, "shopPartChange")).Count == 0)
            {
                IList parts = Parts(avatar, "shopPartChange", BodyParts);
                for (int p = 0; p < parts.Count; p++)
                {
                    PartMeshes((Component)parts[p], BodyParts[p]);
                }
            }
        }
    }
}
