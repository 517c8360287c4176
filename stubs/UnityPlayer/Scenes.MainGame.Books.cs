// Stand-in for the ranking and library NPCs' dialog assets in the MainGame scene file (not available here).
namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillMainGame_Books()
        {
            void Dialog(string npcPath, DialogType type, string name, string content)
            {
                var detail = (RoomDetail)Field(typeof(NPC), "detail").GetValue(Player.Find(npcPath).GetComponent<NPC>());
                detail.dialogType = type;
                detail.dialogAvatarName = name;
                detail.dialogContent = content;
            }
            Dialog("NPCSpawn/objRankTyping", DialogType.RANKING, "Bảng xếp hạng", "Cháu có muốn xem bảng xếp hạng không?");
            Dialog("NPCSpawn/objLibrary", DialogType.LIBRARY, "Thủ thư", "Cháu có muốn vào thư viện đọc sách không?");
        }
    }
}
