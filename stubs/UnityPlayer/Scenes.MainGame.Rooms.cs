// Stand-in for the MainGame scene file (not available here): the dialogs of the online typing and math battle NPCs.
namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillMainGame_Rooms()
        {
            RoomsNpcDialog("NPCSpawn/objTypingOnline", DialogType.TYPING_ONLINE, "Thi gõ phím trực tuyến", "Bạn có muốn thi gõ phím với các bạn khác không?");
            RoomsNpcDialog("NPCSpawn/objMathBattle", DialogType.MATH, "Đấu trường toán học", "Bạn có muốn thi giải toán với các bạn khác không?");
        }

        private static void RoomsNpcDialog(string npcPath, DialogType type, string name, string content)
        {
            var detail = (RoomDetail)Field(typeof(NPC), "detail").GetValue(Player.Find(npcPath).GetComponent<NPC>());
            detail.dialogType = type;
            detail.dialogAvatarName = name;
            detail.dialogContent = content;
        }
    }
}
