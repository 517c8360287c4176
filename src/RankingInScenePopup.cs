/*
 * Shows the in-scene leaderboard: a scrolling list of ranked players plus a separate pinned row
 * for the local player. It listens to RankingDataManager only while enabled. BeginShowData resets
 * the popup to an empty no-data state. When ranking data arrives, UpdateRankingScrollView joins
 * rows with profiles, orders them and fills both the list and the pinned row. Every row goes
 * through FillDataIntoItem, so IsMine is set before the row draws itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DraneTia;
using EnhancedUI;
using TMPro;
using UnityEngine;

public class RankingInScenePopup : SimpleSingleton<RankingInScenePopup>
{
    [SerializeField] RankingItemScene itemPlayer;
    [SerializeField] GameObject noDataObj;
    [SerializeField] CustomEnhancedScrollView1<RankingItemScene, RankingItemData> enhancedScrollView1;
    void OnEnable()
    {
        //==== inscene ranking
        var rankingDataManager = Singleton<RankingDataManager>.Instance;
        // Paired with the unsubscribe in OnDisable, so a hidden popup ignores the event and
        // handlers don't pile up across enables.
        rankingDataManager.OnLoadedRankingWithEndpoint += UpdateRankingScrollView;

        // The pinned row stays hidden until data arrives.
        HidePlayerItem(true);

        // Measures the cell size, so it must run before any UpdateScrollView; the popup therefore
        // has to be enabled before BeginShowData is called.
        enhancedScrollView1.Initialized((item, data) =>
        {
            FillDataIntoItem(item, data, isInScroll: true);
        });
    }

    /// <summary>
    /// Clears the list and shows the no-data marker, leaving the popup waiting until the event
    /// delivers data.
    /// </summary>
    public void BeginShowData()
    {
        HidePlayerItem(true);
        enhancedScrollView1.UpdateScrollView(new() { });
        SetDisplayNodata(true);
    }

    void OnDisable()
    {
        //==== inscene ranking
        var rankingDataManager = Singleton<RankingDataManager>.Instance;
        rankingDataManager.OnLoadedRankingWithEndpoint -= UpdateRankingScrollView;
    }

    void UpdateRankingScrollView()
    {
        BEDataRevieveRanking dataReceive = RankingDataManager.Instance.bEDataRevieveRanking;

        // A null response shows no data and leaves the pinned row hidden.
        if (dataReceive == null)
        {
            SetDisplayNodata(true);
            Debug.LogError("Can't get ranking datas");
            return;
        }

        List<RankingItemData> ranksInfoUser = GetUsersReceive(dataReceive);
        RankingItemData playerInfo = GetPlayerReceive(dataReceive);

        // Even an empty list still gets the pinned player row below.
        if (ranksInfoUser.Count == 0)
            SetDisplayNodata(true);
        else
            SetDisplayNodata(false);

        enhancedScrollView1.UpdateScrollView(ranksInfoUser);

        FillDataIntoItem(itemPlayer, playerInfo, isInScroll: false);
        HidePlayerItem(false);
    }


    void SetDisplayNodata(bool isActive)
    {
        noDataObj.SetActive(isActive);
    }

    List<RankingItemData> GetUsersReceive(BEDataRevieveRanking dataReceive)
    {
        var usersCommon = dataReceive.rankingCommons;
        var infoUsers = dataReceive.userInfos;

        List<RankingItemData> ranksInfoUser = new();
        for (int i = 0; i < usersCommon.Count; i++)
        {
            var rankingCommon = usersCommon[i];

            // A linear search per row; rows whose userId has no profile are dropped.
            var userInfo = infoUsers.Where(x => x.userId.Equals(rankingCommon.userId)).FirstOrDefault();
            if (userInfo != null)
            {
                var data = new RankingItemData()
                {
                    userId = rankingCommon.userId,
                    indexRank = rankingCommon.index,
                    playerName = userInfo.displayName,
                    differentIndexType = rankingCommon.differentIndexType,
                    point = rankingCommon.point,
                    growthPoint = rankingCommon.growthPoint,
                    level = userInfo.level,
                    Fittings = userInfo.Fittings,
                };

                ranksInfoUser.Add(data);
            }
        }

        // Sorted by the server's rank index, so ranks arriving as 3, 1, 2 display as 1, 2, 3.
        ranksInfoUser = ranksInfoUser.OrderBy(x => x.indexRank).ToList();

        return ranksInfoUser;
    }

    RankingItemData GetPlayerReceive(BEDataRevieveRanking dataRevieved)
    {
        var playerInfo = dataRevieved.currentUserInFo;

        // Name, level and id always come from Config, never from the response.
        var playerData = new RankingItemData()
        {
            playerName = Config.Instance.UserData.data.displayName,
            level = Config.Instance.UserInfo.level,
            userId = Config.Instance.UserData.data.id,
        };

        // -1 marks "no standing": the row then shows "_" for rank and score and hides the movement
        // arrow.
        if (playerInfo == null)
        {
            playerData.indexRank = -1;
            playerData.differentIndexType = -1;
            playerData.point = -1;
            playerData.growthPoint = -1;
        }
        else
        {
            playerData.indexRank = playerInfo.index;
            playerData.differentIndexType = playerInfo.differentIndexType;
            playerData.point = playerInfo.point;
            playerData.growthPoint = playerInfo.growthPoint;
        }

        return playerData;
    }

    void HidePlayerItem(bool hide)
    {
        itemPlayer.gameObject.SetActive(!hide);
    }

    void FillDataIntoItem(RankingItemScene item, RankingItemData data, bool isInScroll)
    {
        // Compares against the local user id; the result decides how RankingItemScene sets up the
        // avatar.
        data.IsMine = CheckIsMine(data.userId);
        item.Init(data, isInScroll);
    }

    bool CheckIsMine(string userId)
    {
        return Config.Instance.UserData.data.id.Equals(userId);
    }
}
