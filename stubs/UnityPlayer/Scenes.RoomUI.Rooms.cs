// Stand-in for the RoomUI scene file (not available here): the room list's item prefab and the room forms.
using UnityEngine;
using UnityEngine.Host;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillRoomUI_Rooms()
        {
            // A room row has a seat icon for each of the 6 players and an icon for each ticket (index 101 on).
            var list = (RoomList)Owner("RoomUI/list", "itemPrefab");
            GameObject row = ((Component)Field(typeof(RoomList), "itemPrefab").GetValue(list)).gameObject;
            FillList(row.GetComponent<RoomItem>(), "playerUIManagers", 6);
            FillList(row.GetComponent<RoomItem>(), "ticketIcon", 3);
            // The ticket form's prefabs give each ticket its icon; the optional fields show when their toggle is on.
            foreach (string field in new[] { "requireItemPrefab", "rewardItemPrefab" })
            {
                GameObject prefab = Engine.CreatePrefab(field, field == "requireItemPrefab" ? typeof(RequireItem) : typeof(RewardItemUI));
                FillList(prefab.GetComponents<MonoBehaviour>()[0], "ticketImages", 3);
                Set(Owner("RoomUI/create/createTicket", field), field, prefab);
            }
            // The room panels are opened from the NPC's dialog (the list's first showing marks it as opened).
            Inactive("RoomUI/list", "RoomUI/create", "RoomUI/joinWithPass");
            Inactive("RoomUI/create/createNormal/ipfPass", "RoomUI/create/createNormal/ipfMaxPlayer", "RoomUI/create/createTicket/ipfPass",
                "RoomUI/create/createTicket/ipfMaxPlayer", "RoomUI/create/createTicket/drItemSelection", "RoomUI/create/createTicket/drRewardItems",
                "RoomUI/create/createTicket/playersReward", "RoomUI/create/createTicket/amountReward",
                "RoomUI/create/createTicket/ipfNumberPlayerReward", "RoomUI/create/createTicket/ipfAmountReward");
        }
    }
}
