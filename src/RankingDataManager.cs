/*
 * Holds the latest leaderboard categories and ranking response, each parsed from a JSON string
 * handed in by the caller. Each handler stores its parsed result before hiding the loading overlay
 * and raising its event. Listeners such as RankingInScenePopup can therefore read the new field
 * inside their callback.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DraneTia;
using Newtonsoft.Json;

public class RankingDataManager : Singleton<RankingDataManager>
{
    public List<BELeaderBoardCategoryRanking> bELeaderBoardCategoryRanking;
    public BEDataRevieveRanking bEDataRevieveRanking;

    public Action OnLoadedLeaderBoardCategory { get; set; }
    public Action OnLoadedRankingWithEndpoint { get; set; }
    public Action<ButtonRanking> OnClickButtonRanking { get; set; }

    public void HandleGetRankingWithEndpoint(string apiString)
    {
        // A JSON "null" body deserialises to null, which RankingInScenePopup shows as no data.
        bEDataRevieveRanking = JsonConvert.DeserializeObject<BEDataRevieveRanking>(apiString);
        LoadingManager.Instance.Hide();
        OnLoadedRankingWithEndpoint?.Invoke();
    }

    public void HandleGetLeaderBoardCategory(string apiString)
    {
        var list = JsonConvert.DeserializeObject<List<BELeaderBoardCategoryRanking>>(apiString);
        this.bELeaderBoardCategoryRanking = list;
        LoadingManager.Instance.Hide();
        OnLoadedLeaderBoardCategory?.Invoke();
    }
}
