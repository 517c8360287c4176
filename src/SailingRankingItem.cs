/*
 * Holds the Inspector references for one ranking row: name, score, rank text, rank icons, key,
 * own-player marker and avatar images. It has no behaviour of its own.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SailingRankingItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtScore;
    [SerializeField] private TextMeshProUGUI txtRanking;
    [SerializeField] private List<Image> iconsRank;
    [SerializeField] private Image imgKey;
    [SerializeField] private Image imgMine;
    [SerializeField] private Image imgAvatar;
}
