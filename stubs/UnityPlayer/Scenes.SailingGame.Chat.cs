// Stand-in for the SailingGame scene file (not available here): the chat window placed in the race's lobby, whose
// team tab opens when I board a boat (nothing in the code loads the Chat scene there).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Host;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillSailingGame_Chat()
        {
            var chat = new List<GameObject>();
            foreach (string typeName in new[] { "UIChat", "Chat.ChatHandle" })
            {
                Type type = Engine.FindGameType(typeName);
                var go = new GameObject(type.Name);
                go.AddComponent(type);
                chat.Add(go);
            }
            chat.ForEach(Engine.Wire);
            FillChat();
        }
    }
}
