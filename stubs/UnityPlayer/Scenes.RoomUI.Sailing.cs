// Stand-in for the RoomUI scene file (not available here): a room row has a seat icon for every player of the largest
// sailing room (4 boats of 6 seats).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Host;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillRoomUI_Sailing()
        {
            var list = (RoomList)Owner("RoomUI/list", "itemPrefab");
            var row = ((Component)Field(typeof(RoomList), "itemPrefab").GetValue(list)).GetComponent<RoomItem>();
            var icons = (List<RoomPlayerUIManager>)Field(typeof(RoomItem), "playerUIManagers").GetValue(row);
            for (int i = icons.Count; i < 24; i++)
            {
                GameObject icon = Engine.CreatePrefab("playerUIManagers" + i, typeof(RoomPlayerUIManager));
                icon.transform.SetParent(row.transform, false);
                icons.Add(icon.GetComponent<RoomPlayerUIManager>());
            }
        }
    }
}
