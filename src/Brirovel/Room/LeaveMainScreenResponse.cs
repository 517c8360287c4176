/*
 * Carries a single user name string.
 */
namespace Brirovel.Room
{
    public class LeaveMainScreenResponse
    {
        public string UserName { get; set; }
    }
}
