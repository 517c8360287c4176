/*
 * Carries only a user id string; the class has no other members.
 */
namespace Brirovel.Common.DTO
{
    public class CancelFriendRequestDTO
    {
        public string UserId { get; set; }
    }
}
