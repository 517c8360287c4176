/*
 * Holds the sprites for required items and picks one by ItemInfo.index.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class RequireItem : MonoBehaviour
{
    [SerializeField] private TMP_Text label;
    [SerializeField] private Image itemImage;
    [SerializeField] private List<Sprite> ticketImages;

    public ItemInfo data;

    public Sprite GetItemImage(ItemInfo ticket)
    {
        // Offsets the index by 101: index 101 maps to ticketImages[0] and 103 to ticketImages[2].
        // Lower indices, or ones past the list, are out of range.
        return ticketImages[ticket.index - 101];
    }
}
