// Stand-in for the HUD scene's event system object (scene not available here), which world clicks ask about.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillUIGlobal_Profile()
        {
            if (Object.FindObjectOfType<EventSystem>() == null)
            {
                new GameObject("EventSystem").AddComponent<EventSystem>();
            }
        }
    }
}
