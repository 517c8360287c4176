// Stand-in for a tag the avatar prefab carries (prefab not available here): the avatar's third-person camera is the
// main camera, which clicks on other players' avatars are cast from.
using UnityEngine;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillMainGame_Profile()
        {
            WorldPlayer avatar = Resources.Load<WorldPlayer>("WorldPlayer");
            ((Component)Value(avatar, "camera")).gameObject.tag = "MainCamera";
        }
    }
}
