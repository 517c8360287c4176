/*
 * Holds a ListUserInMap list of UserInMap entries.
 */
using System.Collections.Generic;

namespace Brirovel.Room
{
    public class JoinMainScreenRespone
    {
        public List<UserInMap> ListUserInMap { get; set; }
    }
}
