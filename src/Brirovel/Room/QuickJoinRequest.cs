/*
 * A user id, a player index and a region id.
 */
namespace Brirovel.Room
{
    public class QuickJoinRequest
    {
        public string UserId { get; set; }
        public int PlayerIndex { get; set; }
        public string RegionId { get; set; }
    }
}
