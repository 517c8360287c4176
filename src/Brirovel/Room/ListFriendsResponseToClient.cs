/*
 * Wraps a list of Friend entries in ListFriendsUser.
 */
using System.Collections.Generic;
using Brirovel.Room.DTO;

namespace Brirovel.Room
{
    public class ListFriendsResponseToClient
    {
        public List<Friend> ListFriendsUser { get; set; }
    }
}
