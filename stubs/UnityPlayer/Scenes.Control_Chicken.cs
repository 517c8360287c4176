// Stand-in for the walking chicken's scene object (not available here): its speed and its three waypoints, which stand
// apart from it in the scene.
using System.Linq;
using UnityEngine;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillControl_Chicken(string root)
        {
            Component chicken = Owner(root, "movePositions");
            Set(chicken, "Speed", 2f);
            var path = new GameObject("ChickenPath");
            Set(chicken, "movePositions", new[] { new Vector3(0f, 0f, 1f), new Vector3(2f, 0f, 1f), new Vector3(2f, 0f, 3f) }.Select((point, i) =>
            {
                var go = new GameObject("pos_" + i);
                go.transform.SetParent(path.transform, false);
                go.transform.position = point;
                return go.transform;
            }).ToList());
        }
    }
}
