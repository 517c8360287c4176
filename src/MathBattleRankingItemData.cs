/*
 * Plain data for one ranking row: player name, score and time.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MathBattleRankingItemData
{
    public string name;
    public int score;
    public float time = 0;
}
