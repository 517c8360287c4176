/*
 * The user, the room and the region, each as a string id.
 */
namespace Brirovel.Room
{
    public class LeaveRoomRequest
    {
        public string UserId { get; set; }
        public string RoomId { get; set; }
        public string RegionId { get; set; }
    }
}
