/*
 * Ranking response. Rows and user profiles arrive as separate lists joined by userId;
 * currentUserInFo holds the player's own standing and may be null.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class BEDataRevieveRanking
{
    public List<BEUserInCommon> rankingCommons;
    public List<BEUserInInfo> userInfos;

    public RankingData currentUserInFo;
}

public class RankingData
{
    public string userId;
    public string userName;
    public int index;
    public int point;
    public int growthPoint;
    public int differentIndexType;
    public int level;
}
