/*
 * Shows a closable notice for three of the game message codes; NONE and any other value show
 * nothing.
 */
namespace Brirovel.Room
{
    public static class MessageCodeGame
    {
        public static void ShowNoty(MessageCodeGameEnum resultCode)
        {
            switch (resultCode)
            {
                case MessageCodeGameEnum.FULL_ROOM:
                    // FULL_ROOM and ROOM_NOT_OPEN take their text from MathBattleConfig, while
                    // CANNOT_JOIN_ROOM uses inline text. All three share the same title and button
                    // label.
                    Singleton<Notice>.Instance.Show("Thông báo", MathBattleConfig.FULL_ROOM, "", "Đóng", null, null, true);
                    break;
                case MessageCodeGameEnum.ROOM_NOT_OPEN:
                    Singleton<Notice>.Instance.Show("Thông báo", MathBattleConfig.ROOM_NOT_OPEN, "", "Đóng", null, null, true);
                    break;
                case MessageCodeGameEnum.CANNOT_JOIN_ROOM:
                    Singleton<Notice>.Instance.Show("Thông báo", "Không thể vào phòng", "", "Đóng", null, null, true);
                    break;
            }
        }
    }
}
