// Stand-in for the SailingGame scene file (not available here): the race lobby's chairs on land, the boats with their
// seats and buttons, the panels hidden until the game shows them (countdown, question, result, ranking, invite,
// quit confirmation), and the player, boat, ranking and invite-row prefabs.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Host;
using UnityEngine.UI;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillSailingGame()
        {
            const string root = "SailingGame/";
            var game = Player.Find("SailingGame").GetComponent<SailingGame>();
            Under(root + "objCountdown", root + "txtTimeCountdown");
            Under(root + "objRoomInfo", root + "objRoomPass", root + "txtRoomName");
            Under(root + "objRoomInfo/objRoomPass", root + "txtRoomPass");
            Under(root + "objConfirm", root + "btnClose", root + "btnBack", root + "btnConfirm");
            Player.Find(root + "tglShowPlayerName").GetComponent<Toggle>().isOn = true;
            // The camera looks at the river from behind the land, so the players on chairs and boats are in view; no physics
            // raycaster on it, so a press on a player is not over the UI.
            GameObject camera = Player.Find(root + "mainCamera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 20f, -60f);
            new GameObject("EventSystem").AddComponent<EventSystem>();

            // A chair on land for every player a room can hold (4 boats of 6).
            var chairs = new string[24];
            for (int i = 0; i < chairs.Length; i++)
            {
                chairs[i] = "chair" + i;
            }
            new GameObject("land").transform.SetParent(Player.Find("SailingGame").transform, false);
            Items("SailingGame", "_chairs", root + "land", chairs, (c, i) =>
            {
                c.transform.localPosition = new Vector3(-34.5f + 3f * i, 0f, -20f);
                c.transform.Find("btnInvite").gameObject.SetActive(false);
            });

            // A player: one look per character, each with paddles, a flag and its animator; its name tag; the detail popup
            // a long press on it opens (its collider is what the press hits).
            GameObject player = Engine.CreatePrefab("SailingPlayer", typeof(SailingPlayer), typeof(WorldSelect), typeof(BoxCollider));
            player.GetComponent<BoxCollider>().isTrigger = true;
            var sailor = player.GetComponent<SailingPlayer>();
            FillList(sailor, "skins", 4, typeof(Animator));
            foreach (PlayerSkin skin in (List<PlayerSkin>)Field(typeof(SailingPlayer), "skins").GetValue(sailor))
            {
                FillList(skin, "paddles", 1);
            }
            SailingUnder(player, "objInfo", "txtName", "bgDefault", "bgMine", "txtZoomName", "bgZoomDefault", "bgZoomMine", "iconKey");
            SailingUnder(player, "objDetail", "btnDetail", "btnInviteBoat", "btnSwapCaptain");
            SailingHide(player, "objInfo/iconKey", "objInfo/bgMine", "objInfo/bgZoomMine", "objDetail");
            Set(game, "sailingPlayerPrefabs", sailor);

            // A boat: a model per lane and seat count, six seats side by side (seat 0 is the captain's), the join, exit
            // and ready buttons, its score shown once the race starts, and the arrow telling where it is when off screen.
            var boat = (SailingBoat)Field(typeof(SailingCreateBoat), "boatPrefab").GetValue(Player.Find(root + "sailingCreateBoat").GetComponent<SailingCreateBoat>());
            FillList(boat, "holders", 4);
            foreach (SailingBoatHolder holder in (List<SailingBoatHolder>)Field(typeof(SailingBoat), "holders").GetValue(boat))
            {
                FillList(holder, "listBoats", 4);
            }
            FillList(boat, "positions", 6);
            var seats = (List<SailingBoatPosition>)Field(typeof(SailingBoat), "positions").GetValue(boat);
            for (int i = 0; i < seats.Count; i++)
            {
                seats[i].transform.localPosition = new Vector3(-5f + 2f * i, 1f, 0f);
            }
            var distance = (SailingDistance)Field(typeof(SailingBoat), "sailingDistance").GetValue(boat);
            FillList(distance, "sterns", 4);
            SailingUnder(distance.gameObject, "_sailingArrow/leftArrow", "_sailingArrow/distanceLeft");
            SailingUnder(distance.gameObject, "_sailingArrow/rightArrow", "_sailingArrow/distanceRight");
            SailingUnder(boat.gameObject, "objScore", "txtScore");
            SailingHide(boat.gameObject, "btnExitBoat", "btnReady", "objScore", "sailingDistance/_sailingArrow/leftArrow", "sailingDistance/_sailingArrow/rightArrow");

            // The mini map's boat marks, one look per lane.
            var mark = (SailingBoatAvt)Field(typeof(SailingGameMiniMap), "SailingBoatAvtPrefab").GetValue(Player.Find(root + "sailingMiniMap").GetComponent<SailingGameMiniMap>());
            FillList(mark, "avts", 4);

            // The question popup with its timer; the popup telling how the boat answered.
            Under(root + "sailingQuestion/objQuestion", root + "sailingQuestion/txtTitle", root + "sailingQuestion/txtQuestion", root + "sailingQuestion/txtDescription",
                root + "sailingQuestion/ipfAnswer", root + "sailingQuestion/btnSend", root + "sailingQuestion/btnExit", root + "sailingQuestion/timer");
            Under(root + "questionResult/popupSailingQuestionResult", root + "questionResult/titleTMP", root + "questionResult/iconTitleTrue", root + "questionResult/iconTitleFalse",
                root + "questionResult/iconTrue", root + "questionResult/iconFalse", root + "questionResult/totalScoreTMP", root + "questionResult/rewardTMP");

            // The ranking: a row per boat, each with a row per seat.
            Under(root + "sailingRanking/objRanking", root + "sailingRanking/content", root + "sailingRanking/btnClose", root + "sailingRanking/btnBack");
            GameObject boatRow = Engine.CreatePrefab("SailingBoatRanking", typeof(SailingBoatRanking));
            var boatRanking = boatRow.GetComponent<SailingBoatRanking>();
            FillList(boatRanking, "backGrounds", 2);
            FillList(boatRanking, "iconRanks", 4);
            FillList(boatRanking, "avatars", 4);
            var seatRow = (SailingPlayerRanking)Field(typeof(SailingBoatRanking), "playerRankingPrefab").GetValue(boatRanking);
            FillList(seatRow, "stt", 6);
            FillList(seatRow, "backGrounds", 3);
            FillList(seatRow, "avatars", 4);
            Set(Player.Find(root + "sailingRanking").GetComponent<SailingRanking>(), "sailingBoatRanking", boatRanking);

            // Inviting friends: the list, and the search results under the search field.
            Under(root + "sailingInvite/objInvite", root + "sailingInvite/txtStatus", root + "sailingInvite/search", root + "sailingInvite/refreshButton",
                root + "sailingInvite/listFriendContent", root + "sailingInvite/searchResult");
            Under(root + "sailingInvite/objInvite/searchResult", root + "sailingInvite/searchResultContent");
            GameObject inviteRow = Engine.CreatePrefab("itemSailingInvite", typeof(SailingInviteItem));
            FillList(inviteRow.GetComponent<SailingInviteItem>(), "avatars", 4);
            FillList(inviteRow.GetComponent<SailingInviteItem>(), "iconStatus", 4);
            Set(Player.Find(root + "sailingInvite").GetComponent<SailingInvite>(), "itemSailingInvite", inviteRow.GetComponent<SailingInviteItem>());

            // The race result of my boat: its rank, my rewards and a row per crew member.
            var result = Player.Find(root + "sailingResult").GetComponent<SailingResult>();
            FillList(result, "imgRanks", 4);
            GameObject resultRow = Engine.CreatePrefab("itemResultItem", typeof(SailingResultItem));
            FillList(resultRow.GetComponent<SailingResultItem>(), "imgRanks", 4);
            Set(result, "itemResultItem", resultRow.GetComponent<SailingResultItem>());

            Inactive(root + "objCountdown", root + "objPreparePlay", root + "objConfirm", root + "waitingPanel", root + "questionResult/popupSailingQuestionResult",
                root + "sailingQuestion/objQuestion", root + "sailingRanking/objRanking", root + "sailingRanking/objRanking/btnBack",
                root + "sailingInvite/objInvite", root + "sailingResult");
        }

        // Moves the named children of a prefab (paths below it) under its child parentPath.
        private static void SailingUnder(GameObject prefab, string parentPath, params string[] paths)
        {
            Transform parent = prefab.transform.Find(parentPath);
            foreach (string path in paths)
            {
                prefab.transform.Find(path).SetParent(parent, false);
            }
        }

        private static void SailingHide(GameObject prefab, params string[] paths)
        {
            foreach (string path in paths)
            {
                prefab.transform.Find(path).gameObject.SetActive(false);
            }
        }
    }
}
