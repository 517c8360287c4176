/*
 * Shows the in-game ranking as a collapsible panel of rows built from a prefab. UpdateRanking and
 * SortByResult each clear the existing rows and rebuild them. The room owner's row gets the key
 * icon and the local player's row gets the mine icon, both found by matching display names while
 * ignoring case.
 */
using System.Collections.Generic;
using DG.Tweening;
using Brirovel.Common.DTO;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MathBattleRanking : MonoBehaviour
{
    [Header("Show Hide Popup")]
    [SerializeField] private GameObject popupRanking;
    [SerializeField] private Button btnShow;
    [SerializeField] private Button btnHide;
    [SerializeField] private Animator animator;

    [Header("Spawn Items")]
    [SerializeField] private Transform content;
    [SerializeField] private MathBattleRankingItem itemPrefab;

    /// <summary>
    /// The Animator triggers Expand and Collapse move the panel; the show button is hidden while
    /// the panel is expanded and comes back on collapse.
    /// </summary>
    void Start()
    {
        btnShow.onClick.AddListener(OnClickShowPopup);
        btnHide.onClick.AddListener(OnClickHidePopup);
    }

    private void OnClickShowPopup()
    {
        btnShow.gameObject.SetActive(false);
        animator.SetTrigger("Expand");
    }

    private void OnClickHidePopup()
    {
        btnShow.gameObject.SetActive(true);
        animator.SetTrigger("Collapse");
    }

    /// <summary>
    /// The rank passed to each row is its position in the list, so rows keep the order of data and
    /// the first entry is shown as rank 1.
    /// </summary>
    public void UpdateRanking(List<MathBattleRankingItemData> data)
    {
        ClearItems();

        for (int i = 0; i < data.Count; i++)
        {
            MathBattleRankingItem item = Instantiate(itemPrefab, content);


            item.Init(
                data[i].name,
                data[i].score,
                i,
                data[i].name.ToUpper().Equals(MathBattleGameCollectData.Instance.KeyPlayerDisplayName.ToUpper()),
                data[i].name.ToUpper().Equals(Config.Instance.UserInfo.displayName.ToUpper())
                );
        }
    }

    public void ClearItems()
    {
        // Destroy takes effect at the end of the frame, so children keep their indices while this
        // loop runs; rows instantiated right after it in the same frame sit beside the old ones
        // until then.
        if (content.childCount > 0)
        {
            for (int i = 0; i < content.childCount; i++)
            {
                Destroy(content.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Builds rows from end-of-game results and skips viewers. Each row's rank comes from the
    /// result's Rank rather than its position, and rows appear in list order.
    /// </summary>
    internal void SortByResult(List<PlayerResultEndGame> Players)
    {
        ClearItems();

        for (int i = 0; i < Players.Count; i++)
        {
            if (!Players[i].IsViewer)
            {
                MathBattleRankingItem item = Instantiate(itemPrefab, content);

                item.Init(
                    Players[i].DisplayName,
                    Players[i].InvidualScore,
                    Players[i].Rank,
                    Players[i].DisplayName.ToUpper().Equals(MathBattleGameCollectData.Instance.KeyPlayerDisplayName.ToUpper()),
                    Players[i].DisplayName.ToUpper().Equals(Config.Instance.UserInfo.displayName.ToUpper())
                    );
            }
        }
    }
}
