/*
 * Holds a user's id and display name as two settable strings.
 */
namespace Brirovel.Room
{
    public class UserDto
    {
        public string UserId { get; set; }
        public string DisplayName { get; set; }
    }
}
