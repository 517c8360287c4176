/*
 * One friend row in the invite panel. Init picks the avatar by character index, shows one of four
 * status icons with a coloured Vietnamese label for the friend's state and enables the invite
 * button only for free friends. Clicking invite sends a socket invite with the current room id and
 * disables the button for three seconds. UpdateStatus redraws the row when the name matches.
 */
using System.Collections.Generic;
using Brirovel.ClientSocket;
using Brirovel.Room.DTO;
using Brirovel.Room;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _1.Game.Scripts.MiniGame.MathBattleGame
{
    public class MathBattleInviteItem : MonoBehaviour
    {
        /// <summary>
        /// Indexed by friend.CharacterIndex, so every index the server sends must be in range.
        /// </summary>
        [SerializeField] private List<Sprite> avatars = new List<Sprite>();
        [SerializeField] private TextMeshProUGUI txtName;
        [SerializeField] private TextMeshProUGUI txtStatusOnline;
        [SerializeField] private Button btnInvite;
        /// <summary>
        /// Slots: 0 free, 1 offline, 2 in this room or accepted, 3 in another room or unknown. At
        /// least four entries are needed.
        /// </summary>
        [SerializeField] private List<GameObject> iconStatus;
        [SerializeField] private Image avatar;

        private Friend _friend;

        private void Start()
        {
            this.btnInvite.onClick.AddListener(this.OnClickInvite);
        }

        public Friend GetUser() => this._friend;

        public void Init(Friend friend)
        {
            
            this.txtName.text = friend.displayName;
            avatar.sprite = avatars[friend.CharacterIndex];
            foreach (var t in iconStatus)
            {
                t.SetActive(false);
            }
            
            Debug.LogError("friend state: " + friend.userState);
            // NONE is changed to FREE and written back into the friend, so every later check sees
            // it as FREE.
            if(friend.userState == ResponseInvite.NONE) friend.userState = ResponseInvite.FREE;
            switch (friend.userState)
            {
                case ResponseInvite.FREE:
                    this.iconStatus[0].SetActive(true);
                    this.txtStatusOnline.text = "<color=green>Trực tuyến</color>";
                    break;
                case ResponseInvite.OFFLINE:
                    this.iconStatus[1].SetActive(true);
                    this.txtStatusOnline.text = "<color=grey>Không trực tuyến</color>";
                    break;
                case ResponseInvite.IN_SAME_ROOM:
                case ResponseInvite.ACCEPT:
                    this.iconStatus[2].SetActive(true);
                    this.txtStatusOnline.text = "<color=yellow>Đã ở trong phòng</color>";
                    break;
                case ResponseInvite.IN_ANOTHER_ROOM:
                    this.iconStatus[3].SetActive(true);
                    this.txtStatusOnline.text = "<color=#52E2EF>Đang trong phòng khác</color>";
                    break;
                default:                    
                    this.iconStatus[3].SetActive(true);
                    this.txtStatusOnline.text = "<color=yellow>Không xác định</color> :" + friend.userState;
                    break;
            }

            // After the change above, NONE cannot remain, so only FREE enables the invite.
            this.btnInvite.interactable =  friend.userState == ResponseInvite.FREE || friend.userState == ResponseInvite.NONE;

            this._friend = friend;
        }

        private void OnClickInvite()
        {
            StartCoroutine(DelayInvite());
            UserSocketClient.SendInviteRoom(this._friend.userId, this._friend.displayName, RoomOptionParam.Instance.roomId);
        }

        /// <summary>
        /// After three seconds the button is enabled again only if the state is still FREE. A
        /// status update during the wait, for example ACCEPT, keeps it disabled.
        /// </summary>
        private System.Collections.IEnumerator DelayInvite()
        {
            btnInvite.interactable = false;
            yield return new WaitForSeconds(3);
            btnInvite.interactable = _friend.userState == ResponseInvite.FREE;
        }

        /// <summary>
        /// Uses an exact, case-sensitive name match and returns false without changes otherwise. On
        /// a match it stores the new state and reruns Init to redraw the row.
        /// </summary>
        public bool UpdateStatus(string displayName, ResponseInvite responseInvite)
        {
            if (!this._friend.displayName.Equals(displayName)) return false;
            foreach (var t in iconStatus)
            {
                t.SetActive(false);
            }

            _friend.userState = responseInvite;
            this.Init(this._friend);
            return true;
        }
    }
}
