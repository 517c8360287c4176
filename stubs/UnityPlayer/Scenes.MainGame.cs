// Stand-in for the MainGame scene file (not available here): hidden waiting panel and each NPC's dialog.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Host;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillMainGame()
        {
            Inactive("MainGame/waitingPanel", "LobbyRoomManager/WaitingPanel");
            Dialog("NPCSpawn/objTypingOnline", "TYPING_ONLINE", "Cô Mai", "Em có muốn thi gõ phím trực tuyến cùng các bạn không?");
            Dialog("NPCSpawn/objTypingOffline", "TYPING_OFFLINE", "Thầy Dương", "Luyện gõ phím một mình, thi thử hay thi chứng chỉ?");
            Dialog("NPCSpawn/objRankTyping", "RANKING", "Bác Hùng", "Em có muốn xem bảng xếp hạng không?");
            Dialog("NPCSpawn/objLibrary", "LIBRARY", "Cô Lan", "Chào em, vào thư viện đọc sách nhé?");
            Dialog("NPCSpawn/objMathBattle", "MATH", "Thầy Toán", "Em có muốn đấu trí toán học cùng các bạn không?");
            Component spawn = Owner("NPCSpawn", "soLibrary");
            foreach ((string so, string name) in new[] { ("soTypingOnline", "Gõ phím trực tuyến"), ("soTypingOffline", "Luyện gõ phím"),
                ("soRankTyping", "Bảng xếp hạng"), ("soLibrary", "Thư viện"), ("soSailingGame", "Đua thuyền"), ("soMathBattle", "Đấu trí toán học") })
            {
                object info = Field(spawn.GetType(), so).GetValue(spawn);
                info.GetType().GetField("nameNpc").SetValue(info, name);
            }
        }

        private static void Dialog(string npcPath, string type, string name, string content)
        {
            Component npc = Owner(npcPath, "detail");
            object detail = Field(npc.GetType(), "detail").GetValue(npc);
            Type t = detail.GetType();
            t.GetField("dialogType").SetValue(detail, Enum.Parse(t.GetField("dialogType").FieldType, type));
            t.GetField("dialogAvatarName").SetValue(detail, name);
            t.GetField("dialogContent").SetValue(detail, content);
            t.GetField("dialogShowListRoom").SetValue(detail, "Chọn một phòng để vào chơi nhé.");
            t.GetField("dialogCreateRoom").SetValue(detail, "Đặt tên và tạo phòng mới.");
        }
    }
}
