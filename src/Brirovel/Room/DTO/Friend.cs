/*
 * Friend entry holding ids, names, a character index and a ResponseInvite state; property names
 * keep their mixed casing.
 */
namespace Brirovel.Room.DTO
{
    public class Friend
    {
        public string userId { get; set; }
        public string userName { get; set; }
        public string displayName { get; set; }
        public int CharacterIndex { get; set; }
        public ResponseInvite userState { get; set; }
    }
}
