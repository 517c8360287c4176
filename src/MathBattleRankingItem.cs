/*
 * One ranking row: it fills the name, score and rank text, picks a rank icon, and toggles the
 * owner and local-player markers.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MathBattleRankingItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtScore;
    [SerializeField] private TextMeshProUGUI txtRanking;

    [SerializeField] private List<Image> iconsRank;

    [SerializeField] private Image imgKey;
    [SerializeField] private Image imgMine;

    public void Init(string name, int score, int rank, bool isOwner, bool isMine)
    {
        txtName.text = name;
        txtScore.text = score.ToString();
        SetRankIcon(rank);
        // rank is zero-based here, so rank 0 is displayed as 1.
        txtRanking.text = (rank + 1).ToString();

        imgKey.gameObject.SetActive(isOwner);
        imgMine.gameObject.SetActive(isMine);
    }

    /// <summary>
    /// Ranks beyond the icon list reuse the last icon; with 3 icons, rank 5 is clamped to index 2.
    /// All icons are hidden first so that exactly one shows.
    /// </summary>
    private void SetRankIcon(int rank)
    {
        if(rank > this.iconsRank.Count - 1)
        {
            rank = this.iconsRank.Count - 1;
        }
        foreach (Image img in iconsRank)
        {
            img.gameObject.SetActive(false);
        }
        this.iconsRank[rank].gameObject.SetActive(true);
    }
}
