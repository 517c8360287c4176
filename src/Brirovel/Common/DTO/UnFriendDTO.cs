/*
 * A user id and a user name, both plain settable strings.
 */
namespace Brirovel.Common.DTO
{
    public class UnFriendDTO
    {
        public string UserId { get; set; }
        public string UserName { get; set; }
    }
}
