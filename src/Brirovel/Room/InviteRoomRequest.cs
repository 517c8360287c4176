/*
 * A room id and the users to invite, given as UserDto entries.
 */
using System.Collections.Generic;

namespace Brirovel.Room
{
    public class InviteRoomRequest
    {
        public string roomId { get; set; }
        public List<UserDto> listUserIdReceiver { get; set; }
    }
}
