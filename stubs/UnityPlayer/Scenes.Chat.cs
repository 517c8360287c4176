// Stand-in for the Chat scene file (not available here): the conversation row prefab and the message rows' backgrounds.
using System;
using UnityEngine;
using UnityEngine.Host;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillChat()
        {
            // The conversation list's field is typed as the base cell view; the scene gives it a conversation row.
            Type userCell = Engine.FindGameType("UIChatCellViewUser");
            Component row = Engine.CreatePrefab("CellUser", userCell).GetComponent(userCell);
            Set(Owner("UIChat/chatUsers", "cellViewPrefab"), "cellViewPrefab", row);
            // Its avatar shows the partner's name and level.
            var avatar = (Component)Field(userCell, "avatar").GetValue(row);
            Set(avatar, "hasTxtName", true);
            Set(avatar, "hasTxtLevel", true);
            Set(avatar, "levelFormat", "Lv.{0}");
            // A row from another player picks its background by the sender's level, one of six.
            var backgrounds = new Sprite[6];
            for (int i = 0; i < backgrounds.Length; i++)
            {
                backgrounds[i] = new Sprite { name = "bgLevel" + i };
            }
            foreach (string prefab in new[] { "myCellViewPrefab", "otherCellViewPrefab" })
            {
                Component uiChat = Owner("UIChat", prefab);
                var cell = (Component)Field(uiChat.GetType(), prefab).GetValue(uiChat);
                Set(cell, "sprBgs", backgrounds);
            }
        }
    }
}
