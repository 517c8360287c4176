/*
 * Fills one received-gift row from a GiftInfoDTO. When the sender has fittings, the head and
 * upper-body avatar sprites are looked up through Config. It then sets the sender name, the
 * formatted amount and a small gift icon taken from ReceiveGiftPopupManager.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using DraneTia.APIDataType;
using Brirovel.Common;
using Brirovel.Common.Enum;

public class GiftInfo : MonoBehaviour
{
    [SerializeField] private Image imgHead;
    [SerializeField] private Image imgBody;

    [SerializeField] private TMP_Text senderName;
    [SerializeField] private TMP_Text amount;
    [SerializeField] private Image iconGift;

    public void Init(GiftInfoDTO sender)
    {
        if (sender.fittings != null)
        {
            string idFittingHead;
            // TryGetValue leaves the id null when that body position is missing, and the null id
            // is still passed to Config below.
            sender.fittings.TryGetValue(BodyPositionEnum.HEAD, out idFittingHead);

            string idFittingBody;
            sender.fittings.TryGetValue(BodyPositionEnum.UPPER_BODY, out idFittingBody);


            imgHead.sprite = Singleton<Config>.Instance.GetImageAvatarHead(idFittingHead);
            imgBody.sprite = Singleton<Config>.Instance.GetImageAvatarUppberBody(idFittingBody);
        }

        senderName.text = sender.displayName;

        amount.text = Format.FormatNumber(sender.amount);

        // The gift type's enum integer is the index into smallGiftIcons, so the list order must
        // follow the enum order.
        iconGift.sprite = ReceiveGiftPopupManager.Instance.smallGiftIcons[(int)sender.giftType];
    }
}
