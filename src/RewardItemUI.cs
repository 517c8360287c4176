/*
 * Holds the reward sprites and picks one by ItemInfo.index.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DraneTia;

public class RewardItemUI : MonoBehaviour
{
    [SerializeField] private TMP_Text label;
    [SerializeField] private Image itemImage;
    [SerializeField] private List<Sprite> ticketImages;

    public ItemInfo data;

    public Sprite GetRewardImage(ItemInfo ticket)
    {
        // Offsets the index by 101: index 101 maps to ticketImages[0] and 102 to ticketImages[1].
        // Lower indices, or ones past the list, are out of range.
        return ticketImages[ticket.index - 101];
    }
}
