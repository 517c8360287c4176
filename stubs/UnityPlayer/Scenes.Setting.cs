// Stand-in for the Setting scene file (not available here): the sound panel hidden with its slider inside, and the
// component that locks the avatar's movement while the panel is open.
using UnityEngine;
using UnityEngine.Host;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillSetting()
        {
            Under("Setting/soundPanel", "Setting/btnCloseSoundPanel", "Setting/imgBgOff", "Setting/imgBgOn", "Setting/sliderVolume");
            Inactive("Setting/soundPanel");
            Player.Find("Setting").AddComponent(Engine.FindGameType("UIRequestCursor"));
        }
    }
}
