// Stand-in for the MainGame scene file and the WorldPlayer prefab (not available here): hidden waiting panel, each
// NPC's dialog, and an avatar whose controller, input, walking agent and collider sit on one object.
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
        // One mesh option per outfit of a body part in the shop catalogue (ItemInfo.index picks it).
        private const int OutfitOptions = 6;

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

        // The avatar prefab: as in the prefab file, WorldPlayer's controller, walking agent and click selection are its
        // own components (vThirdPersonInput and PlayerNavMesh find them on their object); the name tag and the four
        // outfit parts are children the input shows or hides.
        private static GameObject WorldPlayerPrefab()
        {
            Type player = Engine.FindGameType("WorldPlayer");
            GameObject root = Engine.CreatePrefab("WorldPlayer", player, typeof(vThirdPersonController), Engine.FindGameType("vThirdPersonInput"),
                Engine.FindGameType("PlayerNavMesh"), typeof(NavMeshAgent), typeof(Rigidbody), typeof(BoxCollider), Engine.FindGameType("WorldSelectPlayer"));
            Component owner = root.GetComponent(player);
            foreach (string field in new[] { "vController", "navMesh", "worldSelectPlayer" })
            {
                Set(owner, field, root.GetComponent(Field(player, field).FieldType));
            }
            GameObject nameUI = Engine.CreatePrefab("nameUI", Engine.FindGameType("NameController"));
            nameUI.transform.SetParent(root.transform, false);
            foreach (string field in new[] { "txtName", "txtLevel" })
            {
                ((Component)Field(player, field).GetValue(owner)).transform.SetParent(nameUI.transform, false);
            }
            GameObject skin = Engine.CreatePrefab("skin", Engine.FindGameType("WorldPlayerSkin"));
            skin.transform.SetParent(root.transform, false);
            Type partType = Engine.FindGameType("PartChange");
            FieldInfo optionsField = Field(partType, "materialOptions");
            Type optionType = optionsField.FieldType.GetGenericArguments()[0];
            var parts = (IList)Activator.CreateInstance(Field(player, "shopPartChange").FieldType);
            foreach (string name in new[] { "head", "upperBody", "lowerBody", "foot" })
            {
                GameObject part = Engine.CreatePrefab(name, typeof(SkinnedMeshRenderer), partType);
                part.transform.SetParent(skin.transform, false);
                var options = (IList)Activator.CreateInstance(optionsField.FieldType);
                for (int i = 0; i < OutfitOptions; i++)
                {
                    object option = Activator.CreateInstance(optionType);
                    optionType.GetField("materials").SetValue(option, new List<Material> { new Material() });
                    options.Add(option);
                }
                optionsField.SetValue(part.GetComponent(partType), options);
                parts.Add(part.GetComponent(partType));
            }
            Set(owner, "shopPartChange", parts);
            return root;
        }
    }
}
