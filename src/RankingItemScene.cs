/*
 * Draws one leaderboard row, either as a recycled scroller cell or as the pinned player row,
 * depending on isInScroll. Init stores the data and then runs each setter, and every setter reads
 * _data and _isInScroll. Because cells are reused, each setter explicitly sets both the shown and
 * hidden states. In the list, top ranks get icon sprites and rank backgrounds; the pinned row
 * shows the rank number and keeps its prefab background.
 */
using System;
using DG.Tweening;
using DraneTia;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RankingItemScene : EnhancedScrollerCellView
{
    [SerializeField] TMP_Text txtRankIndex;
    [SerializeField] TMP_Text txtAchievement;

    [SerializeField] Image imgRankIcon;
    [SerializeField] Image imgUpOrDown;
    [SerializeField] Image imgBg;

    /// <summary>
    /// Indexed by rank minus one. The last sprite also serves ranks beyond the array, so the array
    /// must not be empty.
    /// </summary>
    [SerializeField] Sprite[] sprBgRanks;
    /// <summary>
    /// Ranks from 1 up to the array length show an icon instead of a number.
    /// </summary>
    [SerializeField] Sprite[] sprIconRanks;
    [SerializeField] Sprite sprArrowUp;
    [SerializeField] Sprite sprArrowDown;

    [SerializeField] AvatarDisplay avatar;

    private RankingItemData _data;
    private bool _isInScroll;
    public void Init(RankingItemData data, bool isInScroll)
    {
        _data = data;
        _isInScroll = isInScroll;

        SetAvatar();

        SetRankBg();
        SetRankIcon();
        SetTxtRankIndex();

        SetArrowImage();
        SetTxtScore();
    }

    //Setting Avatar
    private void SetAvatar()
    {
        // The player's own row passes only a true flag with empty values. Other rows pass head and
        // upper-body ids, name and level, so Fittings must be set for them.
        if (_data.IsMine)
        {
            avatar.Initialized(true, "", "", "", 0);
        }
        else
        {
            avatar.Initialized(false, _data.Fittings.HEAD, _data.Fittings.UPPER_BODY, _data.playerName, _data.level);
        }
    }

    //Setting Score
    private bool CheckPlayerHasntScore(RankingItemData dataPlayer)
    {
        // -1 is the placeholder GetPlayerReceive sets when the player has no standing.
        return dataPlayer.indexRank == -1;
    }

    private void SetTxtScore()
    {
        string score = "";

        string formatTextScroll = "";
        string formatTextNoScroll = "";
        string bonusPoint = "";

        if (_isInScroll)
        {
            // Doubled braces leave literal {0}, {1} and {2} placeholders for string.Format: the
            // point at size 20, then sign and growth in parentheses. List rows use dark colours.
            formatTextScroll = $"<size=20><color=#000000>{{0}}</color></size><color=#2D7800>({{1}}{{2}})</color>";
            formatTextNoScroll = $"<size=20><color=#000000>{{0}}</color></size><color=#2D7800>({{1}}{{2}})</color>";
        }
        else
        {
            // The pinned row uses light colours.
            formatTextScroll = $"<size=20><color=#FFFFFF>{{0}}</color></size><color=#8FFF4D>({{1}}{{2}})</color>";
            formatTextNoScroll = $"<size=20><color=#FFFFFF>{{0}}</color></size><color=#8FFF4D>({{1}}{{2}})</color>";
        }

        if (CheckPlayerHasntScore(_data))
        {
            // With no standing, the text shows "_" for the point and "(_)" for growth.
            score = string.Format(formatTextScroll, "_", "", "_");
        }
        else
        {
            // Only positive growth gets an explicit "+", since negatives carry their own minus.
            // For point 120: growth 15 gives 120(+15), -3 gives 120(-3), and 0 gives 120(0).
            bonusPoint = _data.growthPoint > 0 ? "+" : "";

            // Both format strings are identical within each mode, so both branches produce the
            // same text.
            if (_data.IsMine)
            {
                score = string.Format(formatTextScroll, _data.point, bonusPoint, _data.growthPoint);
            }
            else
            {
                score = string.Format(formatTextNoScroll, _data.point, bonusPoint, _data.growthPoint);
            }
        }

        txtAchievement.text = score;
    }


    //Setting Arrow
    private void SetArrowImage()
    {
        var indexArrow = _data.differentIndexType;
        // Any other value, including the -1 placeholder, hides the arrow.
        if (indexArrow == 0)
        {
            imgUpOrDown.sprite = sprArrowUp;
            imgUpOrDown.gameObject.SetActive(true);
        }
        else if (indexArrow == 1)
        {
            imgUpOrDown.sprite = sprArrowDown;
            imgUpOrDown.gameObject.SetActive(true);
        }
        else
        {
            imgUpOrDown.gameObject.SetActive(false);
        }
    }

    //Setting Rank Index
    private void SetTxtRankIndex()
    {
        int indexRank = _data.indexRank;

        // The pinned row always shows its rank text; 0 and the -1 placeholder both become "_".
        if (_isInScroll == false)
        {
            txtRankIndex.gameObject.SetActive(true);

            if (indexRank <= 0)
            {
                txtRankIndex.text = "_";
            }
            else
            {
                txtRankIndex.text = indexRank.ToString();
            }
            return;
        }

        //Is In Scroll
        if (indexRank - 1 < sprIconRanks.Length && indexRank != 0)
        {
            txtRankIndex.gameObject.SetActive(false);
            return;
        }

        if (indexRank == 0)
        {
            txtRankIndex.gameObject.SetActive(true);
            txtRankIndex.text = "_";
            return;
        }

        txtRankIndex.gameObject.SetActive(true);
        txtRankIndex.text = indexRank.ToString();
    }

    //Setting Rank Icon
    private void SetRankIcon()
    {
        int iRankIndex = _data.indexRank - 1;

        // The pinned row never shows an icon.
        if (!_isInScroll)
        {
            imgRankIcon.gameObject.SetActive(false);
            return;
        }

        // Uses the same range as the text hiding in SetTxtRankIndex, so a ranked list row shows
        // either an icon or a number.
        if (iRankIndex >= 0 && iRankIndex < sprIconRanks.Length)
        {
            imgRankIcon.gameObject.SetActive(true);
            imgRankIcon.sprite = sprIconRanks[iRankIndex];
        }
        else
        {
            imgRankIcon.gameObject.SetActive(false);
        }
    }

    //Set Bg
    private void SetRankBg()
    {
        // The pinned row keeps the background set on its prefab.
        if (_isInScroll == false) return;

        int iRankIndex = _data.indexRank - 1;

        // With four backgrounds, rank 2 uses sprBgRanks[1] and rank 10 falls back to
        // sprBgRanks[3].
        if (iRankIndex >= 0 && iRankIndex < sprBgRanks.Length)
        {
            imgBg.sprite = sprBgRanks[iRankIndex];
        }
        else
        {
            imgBg.sprite = sprBgRanks[sprBgRanks.Length - 1];
        }
    }
}
