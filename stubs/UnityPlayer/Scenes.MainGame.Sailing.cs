// Stand-in for the MainGame scene file (not available here): the sailing NPC, a room dialog standing in the sailing
// area, whose trigger makes the room list, the room form and quick join those of sailing.
using DraneTia;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillMainGame_Sailing()
        {
            RoomsNpcDialog("NPCSpawn/objSailingGame", DialogType.MATH, "Đua thuyền", "Bạn có muốn đua thuyền cùng các bạn khác không?");
            Player.Find("NPCSpawn/objSailingGame").AddComponent<LoadSailingGame>();
        }
    }
}
