// Stand-in for the MathBattleGame scene file (not available here): the room lobby and match of math battle and
// online typing, with its panels, seats and prefabs (players, balloons, ranking rows, invite rows).
using System;
using System.Collections.Generic;
using _1.Game.Scripts.MiniGame.MathBattleGame;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillMathBattleGame()
        {
            const string root = "MathBattleGame";
            var game = Player.Find(root).GetComponent<MathBattleGame>();
            Under(root + "/confirmPopup", root + "/btnConfirm", root + "/btnCancel");
            Under(root + "/viewerHolder", root + "/viewer");
            Under(root + "/mathBattleInvite/objInvite", root + "/mathBattleInvite/txtStatus", root + "/mathBattleInvite/search",
                root + "/mathBattleInvite/refreshButton", root + "/mathBattleInvite/listFriendContent", root + "/mathBattleInvite/searchResultContent");
            Under(root + "/ranking/popupRanking", root + "/ranking/btnHide", root + "/ranking/content");
            Under(root + "/resultPanel/panelRewardTicket", root + "/resultPanel/txtAmountTicket");
            // The host who only watches leaves from the end-of-match viewer panel.
            var viewerControl = new GameObject("viewerControl");
            viewerControl.AddComponent<ViewerControlUI>();
            viewerControl.transform.SetParent(Player.Find(root + "/mathBattleStatus/goViewerEndGame").transform, false);
            Engine.Wire(viewerControl);
            Inactive(root + "/resultPanel/txtWpm", root + "/objPreparePlay", root + "/resultPanel", root + "/waitingPanel", root + "/mathBattleStatus/goViewer",
                root + "/mathBattleStatus/goViewerEndGame", root + "/mathBattleInvite/objInvite", root + "/ranking/popupRanking");
            // The ranking popup's animator expands and collapses it.
            GameObject popup = Player.Find(root + "/ranking/popupRanking");
            Player.Find(root + "/ranking/animator").GetComponent<Animator>().Clips = new Dictionary<string, Action<Animator>>
            {
                ["Expand"] = _ => popup.SetActive(true),
                ["Collapse"] = _ => popup.SetActive(false),
            };
            Player.Find(root + "/timer/objTimer").AddComponent<Image>();
            FillList(Player.Find(root + "/playerPosition").GetComponent<TypingPlayerPositionControl>(), "playerTrans", 12);
            RoomsParts(Player.Find(root + "/viewerHolder/viewer").GetComponent<MathBattleViewer>());
            var result = Player.Find(root + "/resultPanel").GetComponent<MathBattleResult>();
            FillList(result, "listImgTicket", 1);
            FillList(result, "listSpriteTicket", 3);
            FillList(result, "imgRanks", 4);

            // Prefabs: a seated player with its outfit parts and a bow whose shot ends in the clip's event.
            var player = (MathBattlePlayer)Field(typeof(MathBattleGame), "mathBattlePlayerPrefab").GetValue(game);
            RoomsParts(player);
            var skin = (PlayerSkin)Field(typeof(MathBattlePlayer), "curSkin").GetValue(player);
            Animator bow = skin.GetComponent<Animator>();
            if (!bow)
            {
                bow = skin.gameObject.AddComponent<Animator>();
            }
            bow.Clips ??= new Dictionary<string, Action<Animator>>
            {
                [nameof(AnimationName.SHOOT)] = a => a.SendMessage("Shoot", null),
            };
            // A balloon board holds, for n players, n small balloons to shoot.
            var balloon = (MathBattleBalloon)Field(typeof(MathBattleGame), "mathBattleMultiBalloonPrefab").GetValue(game);
            FillList(balloon, "sprAvatars", 3);
            FillList(balloon, "listBalloonHolder", 7);
            var holders = (List<BalloonHolder>)Field(typeof(MathBattleBalloon), "listBalloonHolder").GetValue(balloon);
            for (int n = 0; n < holders.Count; n++)
            {
                FillList(holders[n], "subBalloons", n);
                FillList(holders[n], "sprAvatars", 3);
            }
            var rankingRow = (MathBattleRankingItem)Field(typeof(MathBattleRanking), "itemPrefab").GetValue(Player.Find(root + "/ranking").GetComponent<MathBattleRanking>());
            FillList(rankingRow, "iconsRank", 4);
            // A friend row to invite is a prefab, with an icon per state.
            GameObject inviteRow = Engine.CreatePrefab("itemSailingInvite", typeof(MathBattleInviteItem));
            FillList(inviteRow.GetComponent<MathBattleInviteItem>(), "avatars", 1);
            FillList(inviteRow.GetComponent<MathBattleInviteItem>(), "iconStatus", 4);
            Set(Player.Find(root + "/mathBattleInvite").GetComponent<MathBattleInvite>(), "itemSailingInvite", inviteRow.GetComponent<MathBattleInviteItem>());
        }

        // A body's outfit parts (head, upper body, lower body, feet), each with a look for every outfit index.
        private static void RoomsParts(Component body)
        {
            FillList(body, "shopPartChange", 4, typeof(SkinnedMeshRenderer));
            foreach (PartChange part in (List<PartChange>)Field(body.GetType(), "shopPartChange").GetValue(body))
            {
                var looks = (List<MaterialOption>)Field(typeof(PartChange), "materialOptions").GetValue(part);
                while (looks.Count < 6)
                {
                    looks.Add(new MaterialOption { mesh = new Mesh(), materials = new List<Material>() });
                }
            }
        }
    }
}
