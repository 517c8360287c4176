// Stand-in for the RoomUI scene file (not available here): the room list's item prefab and the room forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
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
            RoomsFillList(row.GetComponent<RoomItem>(), "playerUIManagers", 6);
            RoomsFillList(row.GetComponent<RoomItem>(), "ticketIcon", 3);
            // The ticket form's prefabs give each ticket its icon; the optional fields show when their toggle is on.
            foreach (string field in new[] { "requireItemPrefab", "rewardItemPrefab" })
            {
                GameObject prefab = Engine.CreatePrefab(field, field == "requireItemPrefab" ? typeof(RequireItem) : typeof(RewardItemUI));
                RoomsFillList(prefab.GetComponents<MonoBehaviour>()[0], "ticketImages", 3);
                Set(Owner("RoomUI/create/createTicket", field), field, prefab);
            }
            // The room panels are opened from the NPC's dialog (the list's first showing marks it as opened).
            Inactive("RoomUI/list", "RoomUI/create", "RoomUI/joinWithPass");
            Inactive("RoomUI/create/createNormal/ipfPass", "RoomUI/create/createNormal/ipfMaxPlayer", "RoomUI/create/createTicket/ipfPass",
                "RoomUI/create/createTicket/ipfMaxPlayer", "RoomUI/create/createTicket/drItemSelection", "RoomUI/create/createTicket/drRewardItems",
                "RoomUI/create/createTicket/playersReward", "RoomUI/create/createTicket/amountReward",
                "RoomUI/create/createTicket/ipfNumberPlayerReward", "RoomUI/create/createTicket/ipfAmountReward");
        }

        // Fills an empty list field with count new values: sprites, or child objects carrying the element component
        // after the components it needs (made as the owner is made: in its scene, or as part of its prefab).
        private static void RoomsFillList(Component owner, string field, int count, params Type[] needs)
        {
            FieldInfo f = Field(owner.GetType(), field);
            var list = (IList)f.GetValue(owner);
            if (list.Count > 0)
            {
                return;
            }
            Type element = f.FieldType.GetGenericArguments()[0];
            bool asset = !owner.gameObject.scene.IsValid();
            for (int i = 0; i < count; i++)
            {
                string name = field + i;
                if (element == typeof(Sprite))
                {
                    list.Add(new Sprite { name = name });
                    continue;
                }
                var types = new List<Type>(needs);
                if (element != typeof(GameObject) && element != typeof(Transform))
                {
                    types.Add(element);
                }
                GameObject go = asset ? Engine.CreatePrefab(name, types.ToArray()) : new GameObject(name);
                if (!asset)
                {
                    types.ForEach(t => go.AddComponent(t));
                }
                go.transform.SetParent(owner.transform, false);
                Engine.Wire(go);
                list.Add(element == typeof(GameObject) ? go : (object)go.GetComponent(element));
            }
        }
    }
}
