/*
 * Has the same user fields as AcceptFriendRequestDTO, without its gift flags and update time, all
 * as settable properties.
 */
namespace Brirovel.Common.DTO
{
    public class NewFriendRequestDTO
    {
        public string UserId { get; set; }
        public string UserName { get; set; }
        public int Level { get; set; }
        public int LastSelectedCharacterIndex { get; set; }
        public string NickName { get; set; }
        public string Message { get; set; }
    }
}
