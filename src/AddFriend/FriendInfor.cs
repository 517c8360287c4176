/*
 * Shows a popup with one friend's name, level, nickname, avatar sprite and 3D model, reached by
 * other code through a static instance. Opening it through SetFriendInfor turns off the Enter-key
 * flag on AddFriendMainHandle, and the close button turns that flag back on.
 */
using UnityEngine;
using PlayFab.ClientModels;
using System;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DraneTia.APIDataType;
using TMPro;

namespace AddFriend
{
    public class FriendInfor : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the most recently awakened popup is the one used;
        /// FriendUnit.ShowFriendInfor checks it for null before calling.
        /// </summary>
        public static FriendInfor Instance;
        [SerializeField] TMP_Text name;
        [SerializeField] TMP_Text level;
        [SerializeField] TMP_Text nickName;
        [SerializeField] Image avatar;
        [SerializeField] Button closeBtn;
        FriendData friendData;

        void Awake()
        {
            Instance = this;
            closeBtn.onClick.AddListener(ClosePopup);
        }

        /// <summary>
        /// The text fields are optional and are filled only when assigned. The popup is activated
        /// last, after the avatar and model have been set.
        /// </summary>
        public void SetFriendInfor(FriendData friData) {
            friendData = friData;
            if (name)
            {
                name.text = friData.userName.ToUpper();
            }

            if (level)
            {
                level.text = friData.level.ToString();
            }

            if (nickName)
            {
                nickName.text = friData.nickName;
            }


            SetAvatarAndModel(friData.lastSelectedCharacterIndex);
            AddFriendMainHandle.Instance.IsUseEnterKey = false;
            gameObject.SetActive(true);
        }

        void ClosePopup()
        {
            gameObject.SetActive(false);
            AddFriendMainHandle.Instance.IsUseEnterKey = true;
        }

        /// <summary>
        /// The character index is looked up in AddFriendMainHandle once for the sprite and once for
        /// the model. The avatar keeps its old sprite when no sprite exists for the index, and the
        /// model is shown only when a Friend3DView instance exists.
        /// </summary>
        void SetAvatarAndModel(int index) {
            if (AddFriendMainHandle.Instance.GetSpriteByIndex(index))
            {
                avatar.sprite = AddFriendMainHandle.Instance.GetSpriteByIndex(index);
            }

            if (AddFriendMainHandle.Instance.GetModelByIndex(index) && Friend3DView.Instance != null)
            {
                Friend3DView.Instance.Show(AddFriendMainHandle.Instance.GetModelByIndex(index));
            }
        }
    }
}
