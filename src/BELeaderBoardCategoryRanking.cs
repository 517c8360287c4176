/*
 * A leaderboard category received from the server; Childrens nests subcategories to form a tree.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


[System.Serializable]
public class BELeaderBoardCategoryRanking
{
    public string Name;
    public string Text;
    public string Icon;
    public string Method;
    public string EndPoint;
    public List<BELeaderBoardCategoryRanking> Childrens;
}
