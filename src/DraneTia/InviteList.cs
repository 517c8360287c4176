/*
 * Keeps pending invites with at most one entry per name. Add skips a name already present, Remove
 * deletes every entry with that name, and lookups compare names exactly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DraneTia
{
    public class InviteList
    {
        public List<InviteInfo> invites = new List<InviteInfo>();

        public void Add(string name)
        {
            bool exist = IsExist(name);
            if (!exist)
            {
                InviteInfo info = new InviteInfo(name);
                invites.Add(info);
            }

        }

        public void Remove(string name)
        {
            // Removing a name that is not present does nothing.
            invites.RemoveAll((invite) => invite.name == name);
        }

        public void Clear()
        {
            invites.Clear();
        }

        public bool IsExist(string name)
        {
            return invites.Exists((invite) => invite.name == name);
        }
    }
}
