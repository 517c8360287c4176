/*
 * One player row on the result screen: Init writes the name and score, toggles the key icon from
 * isKey, and shows the rank badge after hiding all of them.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SailingResultItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtScore;
    [SerializeField] private GameObject iconKey;
    [Header("Rank")]
    [SerializeField]
    private List<Image> imgRanks;
    [SerializeField]
    private TextMeshProUGUI txtRank;
    public void Init(string name, int score, int rank, bool isKey)
    {
        txtName.text = name;
        txtScore.text = score.ToString();
        if (isKey)
        {
            iconKey.SetActive(true);
        }
        else
        {
            iconKey.SetActive(false);
        }
        // Hiding first stops an icon from an earlier Init from staying on.
        HideAllRankIcons();
        ShowRank(rank);
    }
    /// <summary>
    /// Ranks 1 to 3 each use their own icon, and 4 to 6 share the fourth icon with the number in
    /// txtRank. Any other rank leaves every icon hidden.
    /// </summary>
    private void ShowRank(int rank)
    {
        switch (rank)
        {
            case 1:
                imgRanks[0].gameObject.SetActive(true);
                break;
            case 2:
                imgRanks[1].gameObject.SetActive(true);
                break;
            case 3:
                imgRanks[2].gameObject.SetActive(true);
                break;
            case 4:
            case 5:
            case 6:
                imgRanks[3].gameObject.SetActive(true);
                txtRank.text = rank.ToString();
                break;
        }
    }
    private void HideAllRankIcons()
    {
        foreach (var img in imgRanks)
        {
            img.gameObject.SetActive(false);
        }
    }
}
