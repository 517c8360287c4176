/*
 * One selectable gift entry in the send-gift UI. Init stores the gift's id, type, amount and
 * required level and fills its labels. Each time the entry is enabled, it is locked if the
 * player's level is below RequireLevel. Clicking the entry registers it with SendGiftManager and
 * highlights it, and the send button does the same before asking the manager to send. The two mode
 * methods switch between a heart icon and a per-entry send button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PlayFab.ClientModels;
using DraneTia;
using DraneTia.APIDataType;
using TMPro;

namespace AddFriend
{
    public class Gift : MonoBehaviour
    {
        [SerializeField]
        private Image avatar;
        [SerializeField]
        Button btnGift;
        [SerializeField]
        Button btnSend;
        [SerializeField]
        TMP_Text description;
        [SerializeField]
        GameObject iconLock;
        [SerializeField]
        GameObject iconHeart;

        [SerializeField]
        Image giftImage;
        [SerializeField]
        TMP_Text requireLevelText;
        [SerializeField]
        TMP_Text closenessText;
        [SerializeField]
        GameObject highLight;
        public string Id;
        public GiftTypeEnum GiftType;
        public int Amount;
        public int RequireLevel;
        public string GetId()
        {
            return Id;
        }

        void Awake()
        {
            this.btnGift.onClick.AddListener(this.Select);
            this.btnSend.onClick.AddListener(this.SendToAFriend);
        }

        /// <summary>
        /// The entry is selected first so that SendGiftManager already holds this gift when
        /// CallBtnSend runs.
        /// </summary>
        void SendToAFriend()
        {
            this.btnGift.Select();
            this.Select();
            SendGiftManager.Instance.CallBtnSend();
        }
        /// <summary>
        /// Only turns this entry's highlight on; HideHightLight turns it off.
        /// </summary>
        void Select()
        {
            SendGiftManager.Instance.SelectGift(this);
            HighLight();
        }

        public void HighLight()
        {
            highLight.SetActive(true);
        }

        public void HideHightLight()
        {
            highLight.SetActive(false);
        }

        


        /// <summary>
        /// The description is the amount followed by the gift type's member name in lower case. The
        /// level label is "Yêu cầu LV" followed by the level, so level 3 shows "Yêu cầu LV3".
        /// </summary>
        public void Init(string id, GiftTypeEnum giftType, Sprite sprite, int amount, int requireLevel, int closeness)
        {
            Id = id;
            GiftType = giftType;
            this.avatar.sprite = sprite;
            this.description.text = amount.ToString() + " " + (giftType.ToString()).ToLower();
            this.Amount = amount;
            this.RequireLevel = requireLevel;
            requireLevelText.text = "Yêu cầu LV" + requireLevel.ToString();
            closenessText.text = closeness.ToString();
        }

        /// <summary>
        /// The lock is checked again on each enable, because the player's level may have changed
        /// since the last check.
        /// </summary>
        private void OnEnable()
        {
            CheckLevelRequire();
        }

        /// <summary>
        /// Reads back the closeness that Init wrote into closenessText; int.Parse throws if that
        /// text is not an integer.
        /// </summary>
        public int GetCloseness(int value)
        {
            return int.Parse(closenessText.text);
        }

        /// <summary>
        /// Locks only when RequireLevel is strictly greater than the player's level. Example: with
        /// RequireLevel 5, level 4 locks the entry (alpha 0.3, both buttons off, description
        /// hidden) and level 5 unlocks it. The colour's RGB is kept and only the alpha changes.
        /// </summary>
        public void CheckLevelRequire()
        {
            if (this.RequireLevel  > Singleton<Config>.Instance.UserInfo.level)
            {
                requireLevelText.gameObject.SetActive(true);
                iconLock.SetActive(true);
                giftImage.color = new Color(giftImage.color.r, giftImage.color.g, giftImage.color.b, 0.3f);
                btnGift.interactable = false;
                btnSend.interactable = false;
                description.gameObject.SetActive(false);
            }
            else
            {
                requireLevelText.gameObject.SetActive(false);
                iconLock.SetActive(false);
                giftImage.color = new Color(giftImage.color.r, giftImage.color.g, giftImage.color.b, 1f);
                btnGift.interactable = true;
                btnSend.interactable = true;
                description.gameObject.SetActive(true);
            }
        }

        public string GetDescriptionText()
        {
            return description.text;
        }


        /// <summary>
        /// In single-friend mode the entry shows a heart and has no send button of its own.
        /// </summary>
        public void SetModeSendToAFriend()
        {
            iconHeart.SetActive(true);
            btnSend.gameObject.SetActive(false);
        }

        public void SetModeSendToFriends()
        {
            iconHeart.SetActive(false);
            btnSend.gameObject.SetActive(true);
        }

        


    }
}
