/*
 * Wraps the game's backend HTTP endpoints as static calls. Each call builds a path, query or JSON
 * body, sends it through APIRequest.Call, then deserializes the reply and pushes it into
 * singletons and UI managers such as Config, ProfileManager, RoomData, DailyQuestManager and
 * LibraryControl. A login starts a chained refresh: user info with equipment, then the competitive
 * permission, then the ticket-lobby mode, then the map list, then the shop items, each request
 * issued from the previous one's callback. The calls return nothing and report results only
 * through those singletons or through callbacks from the caller. The static _isFirstMessage flag
 * is shared by both chat-loading overloads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DraneTia;
using DraneTia.APIDataType;
using Library;
using Brirovel.Room;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using LevelStatus = DraneTia.LevelStatus;
using UserInfo = DraneTia.APIDataType.UserInfo;
using Brirovel.ClientSocket;

/// <summary>
/// A static class whose only state is _isFirstMessage; every other value a call produces is written
/// into singletons or handed to callbacks.
/// </summary>
public static class API
{
    #region VERSION

    /// <summary>
    /// Set by each GetChatContents overload before its request and read inside the older-messages
    /// reply, so it reflects whichever overload ran most recently when that reply arrives.
    /// </summary>
    public static bool _isFirstMessage;

    /// <summary>
    /// Hands the raw reply text straight to onDone without parsing it, so the caller decides how to
    /// read the version payload.
    /// </summary>
    public static void GetVersion(Action<string> onDone)
    {
        var request = APIRequest.Call("/game-version/get-latest-version", Endpoints.GET, (string res) =>
        {
            onDone?.Invoke(res);
        });
    }
    #endregion
    
    #region LOGIN

    /// <summary>
    /// Posts the caller's prepared JSON credentials to the LOGIN endpoint and branches on the
    /// success flag in the MessageDetails reply.
    /// </summary>
    public static void LoginAPI(string json, Action onDone = null, Action onFail = null)
    {
        var request = APIRequest.Call(Endpoints.LOGIN, Endpoints.POST, json, (string res) =>
        {
            MessageDetails messages = JsonConvert.DeserializeObject<MessageDetails>(res);
            // On failure the login timeout coroutine is stopped first, so it cannot fire a second
            // error after the server's message is shown.
            if (!messages.success)
            {
                // Login Failed
                Login.Instance.StopCoroutineTimeOut();
                Singleton<Notice>.Instance.Show("Thông báo", messages.message, "", "Đóng", null, null, true);
                onFail?.Invoke();
                return;
            }
            
            // The local login data is saved and the reply is stored as Config.UserData before the
            // user-info chain starts. Later requests may depend on that stored data.
            Login.Instance.SetDataLoginLocal();
            //  Request get account info
            Singleton<Config>.Instance.UserData = messages;
            // Passing true requests equipment too, which also triggers CheckCreateRoomPermission
            // and the rest of the chain through GetMaps and GetShopItemsData.
            GetAndUpdateUserInfo(true);
            // onDone runs right after the user-info request is issued, not from its callback, so
            // Config.UserInfo may not be filled yet when onDone runs.
            onDone?.Invoke();
            
        });
    }

    /// <summary>
    /// The reply body is read in the byte[] callback passed as onFail and decoded as UTF-8 JSON;
    /// the string callback given as onDone is empty.
    /// </summary>
    public static void QuickLogin(string json, Action onDone = null)
    {
        var request = APIRequest.Call("/account/quick-login", Endpoints.POST, json, onDone: (string res) =>
        {
        }, onFail: (byte[] data) =>
        {
            string dataToString = Encoding.UTF8.GetString(data);
            MessageDetails messages = JsonConvert.DeserializeObject<MessageDetails>(dataToString);
            // UserData is overwritten even when success is false; only the success branch calls
            // onDone and refreshes user info with equipment.
            Singleton<Config>.Instance.UserData = messages;
            if (messages.success)
            {
                onDone?.Invoke();
                GetAndUpdateUserInfo(true);
            }
        });
    }

    #endregion
    /// <summary>
    /// Fetches the current user's profile, optionally with equipment, and spreads it into Config,
    /// ProfileManager and SkinManager, then refreshes the global UI.
    /// </summary>
    public static void GetAndUpdateUserInfo(bool isGetEquipment = false)
    {
        // A value of -1 marks that no profile was loaded before this call, so the first load never
        // counts as a level change.
        int oldLevel = -1;
        if(Singleton<Config>.Instance.UserInfo != null)
        {
            oldLevel = Singleton<Config>.Instance.UserInfo.level;
        }
        // The flag's text, "True" or "False", is passed as the separate argument after the query
        // prefix, with an empty body.
        var request = APIRequest.Call("/account/user-info?isGetEquipment=", isGetEquipment.ToString() , Endpoints.GET, "", (string res) =>
        {
            DataAPI<UserInfo> receData = JsonConvert.DeserializeObject<DataAPI<UserInfo>>(res);
            Singleton<Config>.Instance.UserInfo = receData.data;
            Singleton<ProfileManager>.Instance.MyInfo = receData.data;
            // Equipment is only replaced when the reply includes it, so a refresh with
            // isGetEquipment false keeps the skins already stored in SkinManager.
            if (receData.data.equipment != null)
            {
                Singleton<SkinManager>.Instance.EquipmentUsers = receData.data.equipment;
            }

            // The UI refresh is guarded because UIGlobal may not exist yet, for example during the
            // login screen.
            if (UIGlobal.Instance != null)
            {
                UIGlobal.Instance.UpdateInfo();
            }

            // Only the equipment variant continues the permission, map and shop chain, so the
            // lighter refreshes such as the one in ReceiveGifts do not reload maps.
            if(isGetEquipment)
            {
                CheckCreateRoomPermission();
            }

            // The socket is told about a level change only when a previous profile existed and the
            // level differs, for example 4 to 5; a first load from -1 is skipped.
            if(oldLevel != receData.data.level && oldLevel != -1)
            {
                UserSocketClient.SendUpdateUserInfo();
            }
        });
    }

    /// <summary>
    /// Stores the boolean reply as RoomData.IsCreateRoomPermisson and then continues the login
    /// chain with the ticket-lobby check.
    /// </summary>
    public static void CheckCreateRoomPermission()
    {
        var request = APIRequest.Call("/configuration/get-competitive?userId=", Endpoints.GET, (string res) =>
        {
            DataAPI<bool> receData = JsonConvert.DeserializeObject<DataAPI<bool>>(res);
            Singleton<RoomData>.Instance.IsCreateRoomPermisson = receData.data;
            CheckCreateRoomPermissionWithTicket();
        });
    }

    public static void CheckCreateRoomPermissionWithTicket()
    {
        // The reply decides the room mode: true selects RoomMode.TICKET, and false selects
        // RoomMode.NORMAL. The chain then moves on to GetMaps.
        var request = APIRequest.Call("/configuration/is-account-create-lobby?userId=", Endpoints.GET, (string res) =>
        {
            DataAPI<bool> receData = JsonConvert.DeserializeObject<DataAPI<bool>>(res);
            Singleton<RoomData>.Instance.Mode = receData.data ? RoomMode.TICKET : RoomMode.NORMAL;
            GetMaps();
        });
    }

    public static void GetNotification()
    {
        // Replaces Config.Notifications with the whole returned list each time; nothing is merged
        // with the earlier list.
        var request = APIRequest.Call("/notification/get-notifications", Endpoints.GET, (string res) =>
        {
            DataListAPI<Notification> receData = JsonConvert.DeserializeObject<DataListAPI<Notification>>(res);
            Singleton<Config>.Instance.Notifications = receData.data;
        });
    }

    public static void GetMaps()
    {
        // Stores the map id list in Config and then requests the shop items, which is the last
        // step of the login chain.
        var request = APIRequest.Call(Endpoints.MAPS, Endpoints.GET, ((string res) =>
        {
            DataListAPI<MapId> receData = JsonConvert.DeserializeObject<DataListAPI<MapId>>(res);
            Singleton<Config>.Instance.MapIds = receData.data;
            GetShopItemsData();
        }));
    }

    /// <summary>
    /// Uses the current Config.MapId as the query value. IsAPIRequestDone is set only after the NPC
    /// list has been stored, so anything reading the flag sees the data already in place.
    /// </summary>
    public static void GetNpcPosition()
    {
        var request = APIRequest.Call("/npc?mapid=", Singleton<Config>.Instance.MapId, Endpoints.GET, "",
            (string res) =>
            {
                DataAPI<ListNPCInfo> receData = JsonConvert.DeserializeObject<DataAPI<ListNPCInfo>>(res);
                Singleton<NPCData>.Instance.ListNPCInfo = receData.data;
                Singleton<Config>.Instance.IsAPIRequestDone = true;
            });
    }
    
    /// <summary>
    /// Resolves the sync socket's host and port for a map, opens the socket if needed, and then
    /// logs the player in at the spawn point the server returned.
    /// </summary>
    public static void ConnectUdp(string mapId)
    {
        var request = APIRequest.Call(Endpoints.DOMAIN_UDP, mapId, Endpoints.GET, "", (string res) =>
        {
            DataAPI<DomainInfo> receData = JsonConvert.DeserializeObject<DataAPI<DomainInfo>>(res);
            
            Constants.UDP_SOCKET_BASE = receData.data.domain;
            // A port that does not parse only logs an error, so SYNC_PORT keeps whatever value it
            // had before while the domain is still updated.
            try
            {
                Constants.SYNC_PORT = Int32.Parse(receData.data.port);
            }
            catch (Exception)
            {
                Debug.LogError("Port UDP not correctly");
            }

            // A new SyncSocket is constructed only when none is connected, so calling this again
            // for another map reuses the open client.
            if (!SyncSocket.IsClientConnected)
            {
                new SyncSocket();
            }
            DomainInfo domain = receData.data;
            // The server sends the coordinates as numbers that are cast to float for Unity's
            // Vector3. The same values are also sent unchanged in the socket login request.
            Singleton<Config>.Instance.SpawnerPlace = new Vector3((float)domain.playerPositionX, (float)domain.playerPositionY, (float)domain.playerPositionZ);
            
            UserSocketClient.SendLoginRequest(domain.playerPositionX, domain.playerPositionY, domain.playerPositionZ);
        });
    }
    
    /// <summary>
    /// The raw reply is parsed by ShopManager itself, and no deserialization happens here.
    /// </summary>
    public static void GetShopItemsData()
    {
        var request = APIRequest.Call("/shopping/get-shopping-items", Endpoints.GET, (string res) =>
        {
            Singleton<ShopManager>.Instance.HandleDataShopItem(res);
        });
    }

    /// <summary>
    /// Serializes the purchase request as JSON and leaves parsing of the reply and any balance
    /// update to ShopManager.HandleAfterBuyItem.
    /// </summary>
    public static void BuyItemInShop(ShopBuyItem shopBuyItem)
    {
        string json = JsonConvert.SerializeObject(shopBuyItem);
        var request = APIRequest.Call("/shopping/buy-item", Endpoints.POST, json, (string res) =>
        {
            Singleton<ShopManager>.Instance.HandleAfterBuyItem(res);
        });
    }

    /// <summary>
    /// Posts the statistic as JSON and gives the raw reply to ProfileManager.ChangeStatistic.
    /// </summary>
    public static void ChangeUserStatistic(UserStatistic userStatistic)
    {
        string json = JsonConvert.SerializeObject(userStatistic);
        var request = APIRequest.Call("/account/update-user-statistic", Endpoints.POST, json, (string res) =>
        {
            Singleton<ProfileManager>.Instance.ChangeStatistic(res);
        });
    }

    public static void GetLockLandStatus()
    {
        // Sends the list of lands with their lock state to LockLandControl, which decides which
        // lands appear unlocked.
        var request = APIRequest.Call(Endpoints.GET_LIST_LANDS, Endpoints.GET, (string res) =>
        {
            DataListAPI<LandInfor> receData = JsonConvert.DeserializeObject<DataListAPI<LandInfor>>(res);
            Singleton<LockLand.LockLandControl>.Instance.HandleUnlockLands(receData.data);
        });
    }

    /// <summary>
    /// Unlocks one land by id and updates the gold balance from the server's remaining amount
    /// rather than subtracting a price locally.
    /// </summary>
    public static void UnlockLand(string landId)
    {
        var request = APIRequest.Call(Endpoints.GET_UNLOCK_LAND, landId, Endpoints.GET, "", (string res) =>
        {
            DataAPI<AfterUnlockStt> receData = JsonConvert.DeserializeObject<DataAPI<AfterUnlockStt>>(res);
            // On failure LockLandControl is set to its busy-touch state and returns before gold or
            // the unlock animation are touched.
            if (!receData.success)
            {
                Singleton<LockLand.LockLandControl>.Instance.SetTouchLockLandBusy();
                return;
            }
            Singleton<Config>.Instance.Gold = receData.data.remainingGold;
            Singleton<LockLand.LockLandControl>.Instance.PlayUnlockAnimation();
        });
    }

    /// <summary>
    /// The inventory is cleared before the request, so it stays empty until the reply arrives; the
    /// callback runs only after HandleGetInventoryList.
    /// </summary>
    public static void GetInventory(Action callback = null)
    {
        Singleton<InventoryManager>.Instance.ClearData();
        var request = APIRequest.Call("/inventory/my-inventory", Endpoints.GET, (string res) =>
        {
            Singleton<InventoryManager>.Instance.HandleGetInventoryList(res);
            callback?.Invoke();
        });
    }

    /// <summary>
    /// The caller supplies the full ranking endpoint, and the raw reply text is passed back
    /// unparsed.
    /// </summary>
    public static void GetRankingData(string endpoint, Action<string> onDone)
    {
        var request = APIRequest.Call(endpoint, Endpoints.GET, "", (string res) =>
        {
            onDone?.Invoke(res);
        });
    }

    /// <summary>
    /// Posts the reaction as JSON and passes the boolean reply to ProfileManager.HandleAfterLike.
    /// </summary>
    public static void SendReaction(ReactionDTO data)
    {
        string json = JsonConvert.SerializeObject(data);
        var request = APIRequest.Call("/reaction/like", Endpoints.POST, json, (string received) =>
        {
            DataAPI<bool> scoreReceived = JsonConvert.DeserializeObject<DataAPI<bool>>(received);
            Singleton<ProfileManager>.Instance.HandleAfterLike(scoreReceived.data);
        });
    }
    
    /// <summary>
    /// OtherInfo is cleared before the request, so code that reads it sees null until this player's
    /// profile arrives instead of the previous one.
    /// </summary>
    public static void GetUserInfoOther(string userID)
    {
        Singleton<ProfileManager>.Instance.OtherInfo = null;
        // Equipment is always requested for other players by formatting true.ToString(), which
        // gives "True", into the query.
        var request = APIRequest.Call(string.Format("/account/user-info?userId={0}&isGetEquipment={1}", userID, true.ToString()), Endpoints.GET, "",  (string res) =>
        {
            DataAPI<UserInfo> receData = JsonConvert.DeserializeObject<DataAPI<UserInfo>>(res);
            Singleton<ProfileManager>.Instance.OtherInfo = receData.data;
        });
    }

    public static void GetSettingPlay()
    {
        // Stores the exam timing settings in TypingGameCollectData.TimeCertificateExam for the
        // typing contest.
        var request = APIRequest.Call("/typing/get-setting-play-contest", Endpoints.GET, (string res) =>
        {
            DataAPI<TimeCertificateExam> receData = JsonConvert.DeserializeObject<DataAPI<TimeCertificateExam>>(res);
            Singleton<TypingGameCollectData>.Instance.TimeCertificateExam = receData.data;
        });
    }
    
    public static void GetAchivementOther(string userID)
    {
        // Stores only the achievement list of the reply in ProfileManager.ProfileAchivements,
        // replacing whatever list was shown before.
        var request = APIRequest.Call(string.Format("/achievements?userId={0}", userID), Endpoints.GET, "", (string res) =>
        {
            DataAPI<BEAchievementData> receData = JsonConvert.DeserializeObject<DataAPI<BEAchievementData>>(res);
            Singleton<ProfileManager>.Instance.ProfileAchivements = receData.data.ListAchievement;
        });
    }

    public static void GetLeaderBoardCategory()
    {
        // The loading overlay is shown with a 5 second timeout, and the RankingDataManager handler
        // is passed directly as the reply callback.
        Singleton<LoadingManager>.Instance.Show(false, timeOut: 5f);
        var request = APIRequest.Call("/system/get-leader-board-category", "", Endpoints.GET, "", Singleton<RankingDataManager>.Instance.HandleGetLeaderBoardCategory);
    }
    
    /// <summary>
    /// The endpoint is a composite format string with {0} for the page index and {1} for the page
    /// size. For example, "/rank?page={0}&amp;size={1}" becomes "/rank?page=0&amp;size=10", so this
    /// always asks for the first page of 10.
    /// </summary>
    public static void GetRankingWithEndpoint(string endpoint)
    {
        Singleton<LoadingManager>.Instance.Show(false, timeOut: 5f);

        var pageIndex = 0;
        var pageSize = 10;

        endpoint = string.Format(endpoint, pageIndex, pageSize);
        var request = APIRequest.Call(endpoint, "", Endpoints.GET, "", Singleton<RankingDataManager>.Instance.HandleGetRankingWithEndpoint);
    }

    /// <summary>
    /// Sends the chosen starting skins and the typed display name in one PUT request. The boolean
    /// reply is read in the byte[] callback passed as onFail and decoded as UTF-8.
    /// </summary>
    public static void UpdateFirstSkin(Action<bool> onCallback)
    {
        string json = JsonConvert.SerializeObject(new ItemLoginData()
        {
            equimentItems = Singleton<SkinManager>.Instance.SkinUsers,
            displayName = Login.Instance.DisplayNameInput
        });
        var request = APIRequest.Call("/equipment", "", Endpoints.PUT, json, onFail: (byte[] data) =>
        {
            DataAPI<bool> receData = JsonConvert.DeserializeObject<DataAPI<bool>>(Encoding.UTF8.GetString(data));
            onCallback?.Invoke(receData.data);
            
        });
    }

    /// <summary>
    /// Needs Config.UserInfo to be loaded already, since its id is passed next to the userId query
    /// prefix. The reply is ignored.
    /// </summary>
    public static void LogKibana(string title, string content)
    {
        string json = JsonConvert.SerializeObject(new DraneTia.APIDataType.LogKibana()
        {
            tittle = title,
            content = content
        });
        var request = APIRequest.CallKibana("/log?userId=", Singleton<Config>.Instance.UserInfo.id, Endpoints.POST, json, received =>
        {
        });
    }

    /// <summary>
    /// Fills the {0} to {4} placeholders with string.Replace, inserting the values as they are. For
    /// example, mapId "m1", npcId "n2", value 3, gold 10 and exp 5 give
    /// MapId=m1&amp;NPCId=n2&amp;Value=3&amp;Gold=10&amp;Exp=5.
    /// </summary>
    public static void PostTriggerNPC(string mapId, string npcId, int value, int gold, int exp)
    {
        // The POST body is the JSON number 1; all of the trigger's data travels in the query
        // string.
        string json = JsonConvert.SerializeObject(1);
        var request = APIRequest.Call("/dailyquest/trigger-npc?MapId={0}&NPCId={1}&Value={2}&Gold={3}&Exp={4}"
                .Replace("{0}", mapId)
                .Replace("{1}", npcId)
                .Replace("{2}", value.ToString())
                .Replace("{3}", gold.ToString())
                .Replace("{4}", exp.ToString()),
            Endpoints.POST,
            json,
            (string res) =>
            {
                DailyQuestManager.Instance.HandleTriggerNPC(res);
            });
    }

    /// <summary>
    /// The body string is serialized again, so it is sent as a JSON string literal, quoted and with
    /// escaped characters, not as raw JSON.
    /// </summary>
    public static void SaveCompetitionResult(string body)
    {
        string json = JsonConvert.SerializeObject(body);
        var request = APIRequest.Call("/typing/save-competition-results", Endpoints.POST, json, (string res) =>
        {
        });
    }
    
    #region DAILY QUEST

    /// <summary>
    /// Shows a blocking loading overlay with a 3 second timeout; DailyQuestManager receives the raw
    /// reply.
    /// </summary>
    public static void GetDailyQuest()
    {
        Singleton<LoadingManager>.Instance.Show(true, timeOut: 3f);
        var request = APIRequest.Call("/dailyquest/user-daily-quest", Endpoints.GET, (string res) =>
        {
            DailyQuestManager.Instance.HandleDailyQuestData(res);
        });
    }
    
    /// <summary>
    /// The flag's text, "True" or "False", is appended after the isAllLevel query prefix to choose
    /// between the daily achievements and those of all levels.
    /// </summary>
    public static void GetDailyAchievement(bool isAllLevel = false)
    {
        Singleton<LoadingManager>.Instance.Show(true, timeOut: 3f);
        var request = APIRequest.Call("/achievements?isAllLevel=", isAllLevel.ToString(), Endpoints.GET, "",(string res) =>
        {
            DailyQuestManager.Instance.HandleDailyAchievement(res);
        });
    }
    
    /// <summary>
    /// Marks one achievement through a PUT with its id in a JSON body. The overlay timeout is 1
    /// second, shorter than the 3 seconds used by the other daily-quest calls.
    /// </summary>
    public static void PutAchievement(string idAchievement)
    {
        BEUpdateAchievementRequestDto beUpdateAchievement = new BEUpdateAchievementRequestDto()
        {
            achievementId = idAchievement
        };

        Singleton<LoadingManager>.Instance.Show(true, timeOut: 1f);

        var request = APIRequest.Call("/achievement", "", Endpoints.PUT, JsonConvert.SerializeObject(beUpdateAchievement), (string res) =>
        {
            DailyQuestManager.Instance.HandlePutAchievement(res);
        });
    }

    /// <summary>
    /// The reward type is sent as text in the query with an empty body. The same item is passed
    /// back to the handler so it can update that entry.
    /// </summary>
    public static void PostDailyReward(BaseQuestItem item)
    {
        Singleton<LoadingManager>.Instance.Show(true, timeOut: 3f);
        var request = APIRequest.Call("/dailyquest/receive-reward?type=", item.Data.type.ToString(), Endpoints.POST, "",(string res) =>
        {
            DailyQuestManager.Instance.HandleDailyRewardItem(res, item);
        });
    }

    /// <summary>
    /// Uses the same PUT /achievement request as PutAchievement, but passes the quest item so
    /// HandleAchievementRewardItem can update the reward entry it came from.
    /// </summary>
    public static void PostAchievementReward(BaseQuestItem item)
    {
        Singleton<LoadingManager>.Instance.Show(true, timeOut: 3f);

        BEUpdateAchievementRequestDto data = new BEUpdateAchievementRequestDto()
        {
            achievementId = item.Data.AchievementId
        };
        
        var request = APIRequest.Call("/achievement", "", Endpoints.PUT, JsonConvert.SerializeObject(data), (string res) =>
        {
            DailyQuestManager.Instance.HandleAchievementRewardItem(res, item);
        });
    }

    /// <summary>
    /// Serializes the whole gift list as the PUT body; DailyQuestManager's method is passed
    /// directly as the reply callback.
    /// </summary>
    public static void PutAchievementRewardGift(ListRewardAchievementGift data)
    {
        Singleton<LoadingManager>.Instance.Show(true, timeOut: 3f);

        var request = APIRequest.Call("/achievements/reward", "", Endpoints.PUT, JsonConvert.SerializeObject(data), 
            Singleton<DailyQuestManager>.Instance.HandleAchievementRewardGift);
    }
    #endregion

    #region SEND GIFTS
    public static void GetListGift()
    {
        // The list is passed to SendGiftManager only when the code equals Constants.SUCCESS_CODE;
        // otherwise the server message is shown in a notice.
        var request = APIRequest.Call("/relationship/gift", Endpoints.GET, (string res) =>
        {
            DataAPIList<GiftDTO> dataApi = JsonConvert.DeserializeObject<DataAPIList<GiftDTO>>(res);

            if (dataApi.code == Constants.SUCCESS_CODE)
            {
                SendGiftManager.Instance.InitListGift(dataApi.data); 
            }
            else
            {
                Singleton<Notice>.Instance.Show("Thông báo", dataApi.message, "", "Đóng", null, null, true);
            }
        });
    }

    //APIs receive gift
    public static void ReceiveGift(AddFriend.FriendUnit sender, Action onDone = null, Action onFail = null)
    {
        // The sender's user id is placed in the path. The overlay's timeout callback shows the
        // request_time_out notice if no reply clears it within 5 seconds.
        string endPoint = $"/relationship/received-gift/{sender.GetUserId()}";
        Singleton<LoadingManager>.Instance.Show(true, () =>
        {
            Singleton<Notice>.Instance.Show("request_time_out");
        }, timeOut: 5f);

        var request = APIRequest.Call(endPoint, Endpoints.POST, (string res) =>
        {
            DataAPIList<ReceiveGiftResponseDTO> dataApi = JsonConvert.DeserializeObject<DataAPIList<ReceiveGiftResponseDTO>>(res);

            // Only the success branch hides the overlay. It invokes onDone before the friend unit
            // applies the received gift data.
            if (dataApi.code == Constants.SUCCESS_CODE)
            {
                Singleton<LoadingManager>.Instance.Hide();
                onDone?.Invoke();
                sender.HandleReceivedGiftFromAFriendSuccess(dataApi.data);
            }
            else
            {
                //hien thi popup ma loi
                Singleton<Notice>.Instance.Show("Thông báo", dataApi.message, "", "Đóng", null, null, true);
                onFail?.Invoke();
            }
        });
    }
    //Overload for UIFrindRowView
    public static void ReceiveGift(UIFriendRowView sender, Action onDone = null, Action onFail = null)
    {
        // Does the same as the FriendUnit overload, but reads the id from the row's FriendData and
        // reports the result to the row view.
        string endPoint = $"/relationship/received-gift/{sender.FriendData.userId}";
        Singleton<LoadingManager>.Instance.Show(true, () =>
        {
            Singleton<Notice>.Instance.Show("request_time_out");
        }, timeOut: 5f);

        var request = APIRequest.Call(endPoint, Endpoints.POST, (string res) =>
        {
            DataAPIList<ReceiveGiftResponseDTO> dataApi = JsonConvert.DeserializeObject<DataAPIList<ReceiveGiftResponseDTO>>(res);

            if (dataApi.code == Constants.SUCCESS_CODE)
            {
                Singleton<LoadingManager>.Instance.Hide();
                onDone?.Invoke();
                sender.HandleReceivedGiftFromAFriendSuccess(dataApi.data);
            }
            else
            {
                //hien thi popup ma loi
                Singleton<Notice>.Instance.Show("Thông báo", dataApi.message, "", "Đóng", null, null, true);
                onFail?.Invoke();
            }
        });
    }

    /// <summary>
    /// Claims every pending gift in one POST. The overlay is hidden as soon as the reply arrives,
    /// whatever its code.
    /// </summary>
    public static void ReceiveGifts(Action onDone = null)
    {
        Singleton<LoadingManager>.Instance.Show(true, timeOut: 5f);
        var request = APIRequest.Call("/relationship/received-all-gift", Endpoints.POST, (string res) =>
        {
            Singleton<LoadingManager>.Instance.Hide();
            DataAPIList<GiftInfoDTO> dataApi = JsonConvert.DeserializeObject<DataAPIList<GiftInfoDTO>>(res);
            if (dataApi.code == Constants.SUCCESS_CODE)
            {
                // onDone runs for any successful reply, including the case where nothing was left
                // to claim.
                onDone?.Invoke();
                //List GiftInfo
                if (dataApi.data == null)
                {
                    //Hiển thị popup đã nhận hết quà
                    Singleton<Notice>.Instance.Show("Thông báo", "Đã nhận hết quà", "", "Đóng", null, null, true);
                }
                else if (dataApi.data.Count == 0)
                {
                    //Hiển thị popup đã nhận hết quà
                    Singleton<Notice>.Instance.Show("Thông báo", "Đã nhận hết quà", "", "Đóng", null, null, true);
                }
                else
                {
                    //hiển thị popup nhận quà
                    List<GiftInfoDTO> listGiftInfo = dataApi.data;
                    // With at least one gift, the popup is built and both friend views are told
                    // the bulk claim succeeded. The profile is then refreshed without equipment,
                    // so the permission and map chain is not rerun.
                    ReceiveGiftPopupManager.Instance.InitPopupReceiveFromFriends(listGiftInfo);
                    //push quick receive success
                    AddFriend.AddFriendMainHandle.Instance.HandleQuickReceiveSuccess();
                    //push quick receive success to UIFriend
                    UIFriend.Instance.HandleQuickReceiveSuccess();
                    
                    //update infor
                    GetAndUpdateUserInfo();
                }
            }
            else
            {
                //hien thi popup ma loi
                Singleton<Notice>.Instance.Show("Thông báo", dataApi.message, "", "Đóng", null, null, true);
            }
        });
    }

    /// <summary>
    /// Posts the gift request as JSON and reports success to the friend unit or shows the server
    /// message.
    /// </summary>
    public static void SendGift(SendGiftRequestDTO giftRequestDto, AddFriend.FriendUnit friendUnit)
    {
        string json = JsonConvert.SerializeObject(giftRequestDto);
        var request = APIRequest.Call("/relationship/send-gift", Endpoints.POST, json, (string res) =>
        {
            DraneTia.APIDataType.DataAPI<string> dataApi = JsonConvert.DeserializeObject<DraneTia.APIDataType.DataAPI<string>>(res);

            //send gift to a friend success
            if (dataApi == null)
            {
                UnityEngine.Debug.Log("---------------- NO DATA ----------------SendGiftHandle");
                return;
            }

            if (dataApi.code == Constants.SUCCESS_CODE)
            {
                //callback
                friendUnit.HandleSendGiftToAFriendSuccess();
            }
            else
            {
                //hien thi popup ma loi
                Singleton<Notice>.Instance.Show("Thông báo", dataApi.message, "", "Đóng", null, null, true);
            }
        });
    }

    //Overload version for UIFriendRowView
    public static void SendGift(SendGiftRequestDTO giftRequestDto, UIFriendRowView friendRow)
    {
        string json = JsonConvert.SerializeObject(giftRequestDto);
        var request = APIRequest.Call("/relationship/send-gift", Endpoints.POST, json, (string res) =>
        {
            DraneTia.APIDataType.DataAPI<string> dataApi = JsonConvert.DeserializeObject<DraneTia.APIDataType.DataAPI<string>>(res);

            //send gift to a friend success
            if (dataApi == null)
            {
                UnityEngine.Debug.Log("---------------- NO DATA ----------------SendGiftHandle");
                return;
            }

            if (dataApi.code == Constants.SUCCESS_CODE)
            {
                //callback
                friendRow.HandleSendGiftToAFriendSuccess();
            }
            else
            {
                //hien thi popup ma loi
                Singleton<Notice>.Instance.Show("Thông báo", dataApi.message, "", "Đóng", null, null, true);
            }
        });
    }
    #endregion

    #region CHAT

    /// <summary>
    /// The page index and size go straight into the query, and the raw reply is passed to onDone.
    /// </summary>
    public static void GetChatList(int pageSize,int pageIndex, Action<string> onDone=null)
    {
        var request = APIRequest.Call("/chat/user?PageIndex=" + pageIndex + "&PageSize=" + pageSize, Endpoints.GET, 
            (string res) =>
            {
                onDone?.Invoke(res);
            }
        );
    }

    /// <summary>
    /// Loads the first page of a conversation; the chat buttons are disabled first so no second
    /// load can start while it is pending.
    /// </summary>
    public static void GetChatContents(int pageSize, string friendID, Action<byte[]> onDone = null)
    {
        _isFirstMessage = true;
        
        string requestString = "/chat/get-list?PageSize=" + pageSize
                               + "&FriendId=" + friendID;

        if (Chat.ChatHandle.Instance)
        {
            Chat.ChatHandle.Instance.ActiveAllBtn(false);
        }
        
         // The string callback is null, and the reply is passed as raw bytes through the second
         // callback, so the caller decodes it.
         var request = APIRequest.Call(requestString, "", Endpoints.GET,
        "",
        
        null,(byte[] data) =>
        {
           onDone?.Invoke(data);
        });
    }

    /// <summary>
    /// Loads an older page starting at messIndex, spawns one chat unit per message and stores the
    /// cursor for the next page.
    /// </summary>
    public static void GetChatContents(int pageSize, int messIndex, string friendID)
    {
        _isFirstMessage = false;
        var request = APIRequest.Call(
            "/chat/get-list?PageSize=" + pageSize
            + "&FromIndexMessage=" + messIndex
            + "&FriendId=" + friendID, Endpoints.GET,(string res) =>
        {
            // Parsed with Unity's JsonUtility, which only fills serializable fields, unlike the
            // Newtonsoft calls elsewhere in this class.
            DataAPI<ChatContents> chatData = JsonUtility.FromJson<DataAPI<ChatContents>>(res);
            if (chatData.data != null && Chat.ChatHandle.Instance != null && chatData.data.listData != null &&
                      chatData.data.listData.results != null) {
                int index = 0;
                // curTime starts from the last time stored for this chat partner, and each
                // message's createdAt becomes the new reference for the next HandleTime call.
                string curTime = Chat.ChatHandle.Instance.GetCurTimeChat(Chat.ChatData.Instance.ChatObjectData.userName);
                foreach (ChatUnitResult content in chatData.data.listData.results)
                {
                    if (content != null)
                    {
                        Chat.ChatHandle.Instance.HandleTime(curTime,content.createdAt);
                        curTime = content.createdAt;
                        // The index of the last message handled is kept and stored through
                        // SetChatUnitIndex, so the next request can resume from it.
                        index = content.index;
                        if (content.isMyMessage)
                        {
                            Chat.ChatHandle.Instance.MyChatUnitSpawer().SetData(content);
                        }
                        else if (Chat.ChatData.Instance.ChatObjectData != null &&
                                 Chat.ChatData.Instance.ChatObjectData.userName != null)
                        {
                            Chat.ChatHandle.Instance.OtherChatUnitSpawer(Chat.ChatData.Instance.ChatObjectData.userName, Chat.CHAT_MODE.PRIVATE).SetData(content);
                        }

                        // Forces a canvas layout pass after each spawned unit so later units are
                        // laid out against up-to-date sizes.
                        Canvas.ForceUpdateCanvases();
                    }
                }
                Chat.ChatHandle.Instance.SetCurTimeChat(curTime);
                Chat.ChatHandle.Instance.SetChatUnitIndex(index);
                // A page with fewer than 20 results is treated as the oldest page. For example, 12
                // results mark the last page, and one more HandleTime call is made for the oldest
                // message.
                if (chatData.data.listData.results.Count < 20)
                {
                    Chat.ChatHandle.Instance.SetIsLastMess(true);
                    if(chatData.data.listData.results.Count > 0)
                    {
                        Chat.ChatHandle.Instance.HandleTime(curTime);
                    }
                }

                if (Chat.ChatHandle.Instance.CheckFirstLoad(Chat.ChatData.Instance.ChatObjectData.userName.ToLower()))
                {
                    Chat.ChatHandle.Instance.SetFirstLoad(false);
                }
            }
            // The buttons are re-enabled and the old-message flag is cleared even when the reply
            // held no usable data, so the chat view is not left locked.
            if (Chat.ChatHandle.Instance)
            {
                Chat.ChatHandle.Instance.IsLoadOldMessage = false;
                Chat.ChatHandle.Instance.ActiveAllBtn(true);
                
                // Marks the chat as seen only when _isFirstMessage is true at reply time, which
                // happens when a first-page load was started after this request.
                if (_isFirstMessage)
                {
                    ChatSeen(Chat.ChatData.Instance.ChatObjectData.userId);
                }
            }
        });
    }

    public static void ChatSeen(string friendId, Action onDone = null)
    {
        // Marks the friend's messages as seen; the reply content is ignored and onDone just
        // signals completion.
        var request = APIRequest.Call("/chat/seen?friendId=" + friendId, Endpoints.POST,(string res) =>
        {
            onDone?.Invoke();
        });
    }
    #endregion

    #region ADDFRIEND
    /// <summary>
    /// Uses POST, unlike the other list calls. The list is parsed with JsonUtility and handed to
    /// the caller as the full response wrapper.
    /// </summary>
    public static void GetFriendList(Action<DataAPIList<FriendData>> onDone=null)
    {
        var request = APIRequest.Call("/relationship/get-friends-list", Endpoints.POST,(string res) =>
        {
            DataAPIList<FriendData> friendListData = JsonUtility.FromJson<DataAPIList<FriendData>>(res);
            onDone?.Invoke(friendListData);
        });
    }

    public static void GetFriendReceiveList(Action<DataAPIList<FriendData>> onDone=null)
    {
        var request = APIRequest.Call("/relationship/get-user-received", Endpoints.GET,(string res) =>
        {
            DataAPIList<FriendData> friendListData = JsonUtility.FromJson<DataAPIList<FriendData>>(res);
            onDone?.Invoke(friendListData);
        });
    }

    public static void GetFriendRequestList(Action<DataAPIList<FriendData>> onDone=null)
    {
        var request = APIRequest.Call("/relationship/set-user-requested", Endpoints.GET,(string res) =>
        {
            DataAPIList<FriendData> friendListData = JsonUtility.FromJson<DataAPIList<FriendData>>(res);
            onDone?.Invoke(friendListData);
        });
    }

    /// <summary>
    /// The keyword is URL-escaped so spaces and symbols survive the query string. For example, "an
    /// nam" becomes "an%20nam".
    /// </summary>
    public static void GetFriendSearchList(string keyword, Action<DataAPIList<FriendData>> onDone=null)
    {
        var request = APIRequest.Call("/relationship/search-user?filter="+UnityWebRequest.EscapeURL(keyword), Endpoints.GET,(string res) =>
        {
            DataAPIList<FriendData> friendListData = JsonUtility.FromJson<DataAPIList<FriendData>>(res);
            onDone?.Invoke(friendListData);
        });
    }

    /// <summary>
    /// Shows the overlay with a 5 second timeout notice, then hides it and calls onDone only when
    /// the code is SUCCESS_CODE.
    /// </summary>
    public static void CancelFriendRequest(FriendData friData, Action onDone=null, Action onFail=null)
    {
        string endpoint = "/relationship/cancel-friend-request?userId="+ friData.userId;
        Singleton<LoadingManager>.Instance.Show(true, () =>
        {
            Singleton<Notice>.Instance.Show("request_time_out");
        }, timeOut: 5f);
        var request = APIRequest.Call(endpoint, 
            Endpoints.POST,(string res) =>
        {
            DataAPIList<string> requestData = JsonUtility.FromJson<DataAPIList<string>>(res);
            if(requestData.code ==Constants.SUCCESS_CODE)
            {
                Singleton<LoadingManager>.Instance.Hide();
                onDone?.Invoke();
            }
            else
            {
                // On failure the lowercased server message is passed to the one-argument
                // Notice.Show, the same overload called with the request_time_out key.
                Singleton<Notice>.Instance.Show(requestData.message.ToLower());
                onFail?.Invoke();
            }
        });
    }


    /// <summary>
    /// Follows the same overlay, success and failure pattern as CancelFriendRequest, with the
    /// unfriend endpoint.
    /// </summary>
    public static void UnFriend(FriendData friData, Action onDone=null, Action onFail=null)
    {
        string endpoint = "/relationship/unfriend?userId="+ friData.userId;
        Singleton<LoadingManager>.Instance.Show(true, () =>
        {
            Singleton<Notice>.Instance.Show("request_time_out");
        }, timeOut: 5f);
        var request = APIRequest.Call(endpoint, Endpoints.POST,(string res) =>
        {
            DataAPIList<string> requestData = JsonUtility.FromJson<DataAPIList<string>>(res);
            if(requestData.code ==Constants.SUCCESS_CODE)
            {
                Singleton<LoadingManager>.Instance.Hide();
                onDone?.Invoke();
            }
            else
            {
                Singleton<Notice>.Instance.Show(requestData.message.ToLower());
                onFail?.Invoke();
            }
        });
    }

    /// <summary>
    /// Follows the same overlay, success and failure pattern as CancelFriendRequest, with the
    /// accept endpoint.
    /// </summary>
    public static void AcceptFriend(FriendData friData, Action onDone=null, Action onFail=null)
    {
        string endpoint = "/relationship/accept-friend-request?userId="+ friData.userId;
        Singleton<LoadingManager>.Instance.Show(true, () =>
        {
            Singleton<Notice>.Instance.Show("request_time_out");
        }, timeOut: 5f);
        var request = APIRequest.Call(endpoint, Endpoints.POST,(string res) =>
        {
            DataAPIList<string> requestData = JsonUtility.FromJson<DataAPIList<string>>(res);
            if(requestData.code ==Constants.SUCCESS_CODE)
            {
                Singleton<LoadingManager>.Instance.Hide();
                onDone?.Invoke();
            }
            else
            {
                Singleton<Notice>.Instance.Show(requestData.message.ToLower());
                onFail?.Invoke();
            }
        });
    }

    /// <summary>
    /// Follows the same pattern with the decline endpoint; onFail runs after the notice is shown.
    /// </summary>
    public static void DeleteFriendRequest(FriendData friData, Action onDone=null, Action onFail=null)
    {
        string endpoint = "/relationship/decline-friend-request?userId="+ friData.userId;
        Singleton<LoadingManager>.Instance.Show(true, () =>
        {
            Singleton<Notice>.Instance.Show("request_time_out");
        }, timeOut: 5f);
        var request = APIRequest.Call(endpoint, Endpoints.POST,(string res) =>
        {
            DataAPIList<string> requestData = JsonUtility.FromJson<DataAPIList<string>>(res);
            if(requestData.code ==Constants.SUCCESS_CODE)
            {
                Singleton<LoadingManager>.Instance.Hide();
                onDone?.Invoke();
            }
            else
            {
                Singleton<Notice>.Instance.Show(requestData.message.ToLower());
                onFail?.Invoke();
            }
        });
    }
    
    public static void RequestCount()
    {

        
        // The count of new friend requests is parsed with JsonUtility and passed to
        // AddFriendMainHandle.
        var request =APIRequest.Call("/relationship/count-new-request", Endpoints.GET,(string res) =>
        {
            DataAPI<int> requestData = JsonUtility.FromJson<DataAPI<int>>(res);
            AddFriend.AddFriendMainHandle.Instance.SetNewRequestNumber(requestData.data);
        });
    }

    public static void SendFriendRequest(FriendData friData, string mess, Action onDone=null, Action onFail=null)
    {
        // The message is URL-escaped but the user id is not. The overlay is shown only after the
        // reply arrives, and only the success branch hides it.
        var request = APIRequest.Call("/relationship/send-friend-request?userId="+ friData.userId+"&message="+UnityWebRequest.EscapeURL(mess), Endpoints.POST,(string res) =>
        {
            DataAPIList<string> requestData = JsonUtility.FromJson<DataAPIList<string>>(res);
            Singleton<LoadingManager>.Instance.Show(true, () =>
            {
                Singleton<Notice>.Instance.Show("request_time_out");
            }, timeOut: 5f);
            if(requestData.code ==Constants.SUCCESS_CODE)
            {
                onDone?.Invoke();
                Singleton<LoadingManager>.Instance.Hide();
            }
            else {
                Singleton<Notice>.Instance.Show(requestData.message.ToLower());
                onFail?.Invoke();
            }
        });
    }
    #endregion
    
    #region ROOM

    /// <summary>
    /// The region is formatted into the path. Math battle, typing and sailing games all pass the
    /// results to RoomUI, and other game types skip the update.
    /// </summary>
    public static void GetListRoom(string region)
    {
        var request = APIRequest.Call(string.Format("/regions/{0}/rooms", region), Endpoints.GET, (string res) =>
        {
            DataAPI<ListRoomGame> receData = JsonConvert.DeserializeObject<DataAPI<ListRoomGame>>(res);  
            switch (Singleton<RoomData>.Instance.GameType)
            {
                case GameType.MathBattleGame:
                    RoomUI.Instance.UpdateRoomList(receData.data.results);
                    break;
                case GameType.TypingGame:
                    RoomUI.Instance.UpdateRoomList(receData.data.results);
                    break;
                case GameType.SailingGame:
                    RoomUI.Instance.UpdateRoomList(receData.data.results);
                    break;
            }

            // The loading overlay is hidden for every game type, including those that do not
            // update the room list.
            Singleton<LoadingManager>.Instance.Hide();
        });
    }

    /// <summary>
    /// Posts the new room as JSON. On an empty reply or one of the three error codes, the room
    /// password is cleared and the waiting panel is closed.
    /// </summary>
    public static void SendCreateRoom(RoomGame roomGameInfo)
    {
        string json = JsonConvert.SerializeObject(roomGameInfo);
        var request = APIRequest.Call("/rooms", Endpoints.POST, json, (string res) =>
        {
            if (string.IsNullOrEmpty(res))
            {
                Singleton<Notice>.Instance.Show("Thông báo", "Không tạo được phòng", "", "Đóng", null, null, true);
                RoomOptionParam.Instance.roomPass = "";
                switch(Singleton<RoomData>.Instance.GameType)
                {
                    case GameType.SailingGame:
                        LobbyRoomManager.Instance.HideWaitingPanel();
                        break;
                    case GameType.MathBattleGame:
                    case GameType.TypingGame:
                        LobbyRoomManager.Instance.HideWaitingPanel();
                        break;
                    default:break;
                }
                return;
            }
            DataAPI<RoomGame> receData = JsonConvert.DeserializeObject<DataAPI<RoomGame>>(res);
            // Only the not-found, unauthorized and server-error codes are rejected here. Any other
            // code continues to the game-specific create handler.
            if(receData.code == Constants.ERROR_NOT_FOUND_CODE || 
                receData.code == Constants.ERROR_UNAUTHORIZED_CODE || 
                receData.code == Constants.SERVER_ERROR)
            {
                Singleton<Notice>.Instance.Show("Thông báo", "Không tạo được phòng", "", "Đóng", null, null, true);
                RoomOptionParam.Instance.roomPass = "";
                LobbyRoomManager.Instance.HideWaitingPanel();
                return;
            }
            switch (Singleton<RoomData>.Instance.GameType)
            {
                case GameType.SailingGame:
                    Singleton<SailingData>.Instance.HandleCreateRoom(receData.data);
                    break;
                case GameType.MathBattleGame:
                    Singleton<MathBattleGameCollectData>.Instance.HandleCreateRoom(receData.data);
                    break;
                // Typing rooms are also handled by MathBattleGameCollectData.HandleCreateRoom.
                case GameType.TypingGame:
                    Singleton<MathBattleGameCollectData>.Instance.HandleCreateRoom(receData.data);
                    break;
                default: break;
            }
        });
    }
    
    /// <summary>
    /// Does the same as the RoomGame overload, but serializes a CreateRoomDto as the request body;
    /// the reply is still read as a RoomGame.
    /// </summary>
    public static void SendCreateRoom(CreateRoomDto roomGameInfo)
    {
        string json = JsonConvert.SerializeObject(roomGameInfo);
        var request = APIRequest.Call("/rooms", Endpoints.POST, json, (string res) =>
        {
            if (string.IsNullOrEmpty(res))
            {
                Singleton<Notice>.Instance.Show("Thông báo", "Không tạo được phòng", "", "Đóng", null, null, true);
                RoomOptionParam.Instance.roomPass = "";
                switch(Singleton<RoomData>.Instance.GameType)
                {
                    case GameType.SailingGame:
                        LobbyRoomManager.Instance.HideWaitingPanel();
                        break;
                    case GameType.MathBattleGame:
                    case GameType.TypingGame:
                        LobbyRoomManager.Instance.HideWaitingPanel();
                        break;
                    default:break;
                }
                return;
            }
            DataAPI<RoomGame> receData = JsonConvert.DeserializeObject<DataAPI<RoomGame>>(res);
            if(receData.code == Constants.ERROR_NOT_FOUND_CODE || 
                receData.code == Constants.ERROR_UNAUTHORIZED_CODE || 
                receData.code == Constants.SERVER_ERROR)
            {
                Singleton<Notice>.Instance.Show("Thông báo", "Không tạo được phòng", "", "Đóng", null, null, true);
                RoomOptionParam.Instance.roomPass = "";
                LobbyRoomManager.Instance.HideWaitingPanel();
                return;
            }
            switch (Singleton<RoomData>.Instance.GameType)
            {
                case GameType.SailingGame:
                    Singleton<SailingData>.Instance.HandleCreateRoom(receData.data);
                    break;
                case GameType.MathBattleGame:
                    Singleton<MathBattleGameCollectData>.Instance.HandleCreateRoom(receData.data);
                    break;
                case GameType.TypingGame:
                    Singleton<MathBattleGameCollectData>.Instance.HandleCreateRoom(receData.data);
                    break;
                default: break;
            }
        });
    }
    #endregion
    
    #region LIBRARY
    
    /// <summary>
    /// Stores the category and page on LibraryControl and clears its shelf, then picks one of four
    /// query shapes from whether a category and a search text are set.
    /// </summary>
    public static void GetAndUpdateListBook(string categoryId, int pageResult)
    {
        LibraryControl.Instance.CurrentCategoryId = categoryId;
        LibraryControl.Instance.CurrentPage = pageResult;
        LibraryControl.Instance.ResetCategory(); 
        string endpoint = string.Empty;
        // For example, an empty category, search text "cat", page 2 and a page size of 8 take the
        // second branch and give "/book/list-books?title=cat&page=2&pageSize=8".
        if(categoryId!=string.Empty && LibraryControl.Instance.searchText != string.Empty)
        {
            endpoint = "/book/list-books?title=" + UnityWebRequest.EscapeURL(LibraryControl.Instance.searchText) + "&type=" + categoryId + "&page=" + pageResult + "&pageSize=" + LibraryControl.Instance.BookNumberInPage;
        }
        else if(LibraryControl.Instance.searchText != string.Empty)
        {
            endpoint = "/book/list-books?title=" + UnityWebRequest.EscapeURL(LibraryControl.Instance.searchText) + "&page=" + pageResult + "&pageSize="  + LibraryControl.Instance.BookNumberInPage;
        }
        else if(categoryId!=string.Empty)
        {
            endpoint = "/book/list-books?type=" + categoryId + "&page=" + pageResult + "&pageSize=" + LibraryControl.Instance.BookNumberInPage;
        }
        else
        {
            endpoint = "/book/list-books?page=" + pageResult + "&pageSize="  + LibraryControl.Instance.BookNumberInPage;
        }
        var request = APIRequest.Call(endpoint, Endpoints.GET, (string res) =>
        {
            DataAPI<BookListData> receData = JsonConvert.DeserializeObject<DataAPI<BookListData>>(res);
            // A reply that does not parse still leaves a pager of one page and refreshes its text.
            if(receData == null) {
                LibraryControl.Instance.MaxPage = 1;
                LibraryControl.Instance.SetPageText();
                return ;
            }
            // A page count of 0 is raised to 1 so the pager never shows zero pages.
            if(receData.data.pageCount > 0)
            {
                LibraryControl.Instance.MaxPage = receData.data.pageCount;
            }
            else 
            {
                LibraryControl.Instance.MaxPage = 1;
            }
            LibraryControl.Instance.SetEmptyBook(false); 
            if(receData.data.results != null)
            {
                foreach(BookData book in receData.data.results)
                {
                    LibraryControl.Instance.BookSpawner().GetComponent<Book>()?.SetBook(book);
                }
                //renew pagetext
                LibraryControl.Instance.SetPageText();
            }
            // A null or empty result list shows the empty-shelf state after the pager maximum has
            // been set.
            if(receData.data.results == null || receData.data.results.Count <= 0)
            {
                Debug.Log("book null");
                LibraryControl.Instance.SetEmptyBook(true);
            }
        });
    }

    /// <summary>
    /// The reply's data is the new gold balance. The current category and page are then reloaded,
    /// so the purchased book's state is refreshed.
    /// </summary>
    public static void RequestBuyBook(string bookId)
    {
        string endpoint = "/book/buy?bookId="+bookId;
        var request = APIRequest.Call(endpoint, Endpoints.GET, (string res) =>
        {
            DataAPI<int> receData = JsonConvert.DeserializeObject<DataAPI<int>>(res);
            Singleton<Config>.Instance.Gold = receData.data;
            GetAndUpdateListBook(LibraryControl.Instance.CurrentCategoryId, LibraryControl.Instance.CurrentPage);
        });
    }
    
    public static void GetCategories()
    {
        var request = APIRequest.Call("/book/list-categories", Endpoints.GET, (string res) =>
        {
            DataListAPI<BookCategoryData> receData = JsonConvert.DeserializeObject<DataListAPI<BookCategoryData>>(res);  
            // Clears the old categories before spawning new ones, so calling this again does not
            // duplicate the buttons. Null entries are skipped.
            LibraryControl.Instance.ResetBookCategory(); 
            foreach(BookCategoryData category in receData.data) {
                if(category!=null)
                    {
                        GameObject categoryobj = LibraryControl.Instance.BookCategorySpawner();
                        categoryobj.GetComponent<BookCategory>()?.GetCategoryData(category);
                        categoryobj.GetComponent<BookCategory>()?.AddButtonList();
                        // Each new category button starts in its off state, and the list is then
                        // registered with LibraryControl.
                        categoryobj.GetComponent<ButtonStatus>()?.SetOff();
                        LibraryControl.Instance.AddBookCategory(categoryobj);
                    }
            }
        });
    }

    /// <summary>
    /// Saves the last page read for a book as a JSON body; the reply is ignored.
    /// </summary>
    public static void SaveReadingPage(string bookId, int readingPage)
    {
        string json = JsonConvert.SerializeObject(new DraneTia.APIDataType.ReadingPage()
            {
                bookId = bookId,
                lastPage = readingPage
            });
        var request = APIRequest.Call("/book/update-read-book", Endpoints.POST, json, (string res) =>
        {
        });
    }

    #endregion
    
    #region TYPING GAME

    /// <summary>
    /// Posts the caller's prepared typing result JSON and passes the raw reply to onDone.
    /// </summary>
    public static void SendTypingResult(string json, Action<string> onDone)
    {
        var request = APIRequest.Call(Endpoints.CREATE_USER_TYPING_TIME, Endpoints.POST, json, (string res) =>
        {
            onDone?.Invoke(res);
        });
    }

    public static void PostLatestLevel()
    {
        // Reads the reply into DraneTia.LevelStatus and stores its highestLevel as the typing
        // game's latest level.
        var request = APIRequest.Call(Endpoints.GET_LASTEST_LEVEL, Endpoints.POST, (res) =>
        {
            DraneTia.LevelStatus revData = Newtonsoft.Json.JsonConvert.DeserializeObject<DraneTia.LevelStatus>(res);
            Singleton<TypingGameCollectData>.Instance.LastestLevel = revData.data.highestLevel;
        });
    }

    /// <summary>
    /// Posts the caller's prepared position JSON and ignores the reply.
    /// </summary>
    public static void SaveLastPosition(string json)
    {
        var request = APIRequest.Call("/account/set-user-position", Endpoints.POST, json, (res) =>
        {
        });
    }

    /// <summary>
    /// The body argument is used as the roomId query value, not as a request body. TypingGame
    /// parses the exam data itself.
    /// </summary>
    public static void GetRandomTypingData(string body)
    {
        var request = APIRequest.Call("/typing/get-typing-area-exam?roomId=", body, Endpoints.GET, "", (res) =>
        {
            TypingGame.Instance.TypingDataHandle(res);
        });
    }

    public static void GetQuestionCertificate()
    {
        // Requests the certificate questions and passes the raw reply to
        // TypingGame.CertificateDataHandle.
        var request = APIRequest.Call("/typing/get-question-certificate", Endpoints.GET, "", (res) =>
        {
            TypingGame.Instance.CertificateDataHandle(res);
        });
    }

    #endregion
}
