/*
 * The invite panel of a math battle room. The toggle button opens the panel, asks the server for
 * the friend list and blocks itself for one second. Init fills one row per friend and shows the
 * online count, and it rebuilds the rows only when the number of friends changes. Search hides the
 * rows whose name does not match, and UpdateItem sends a status change to the row with the
 * matching name.
 */
using System.Collections.Generic;
using System.Linq;
using Brirovel.ClientSocket;
using Brirovel.Room;
using Brirovel.Room.DTO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _1.Game.Scripts.MiniGame.MathBattleGame
{
    public class MathBattleInvite : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI txtStatus;
        [SerializeField] private Button btnShowInvite;
        [SerializeField] private GameObject objInvite;
        [SerializeField] private GameObject listFriendContent;
        [SerializeField] private GameObject searchResultContent;
        [SerializeField] private MathBattleInviteItem itemSailingInvite;
        [SerializeField] private TMP_InputField search;
        [SerializeField] private Button refreshButton;

        /// <summary>
        /// Row i shows friends[i] from the last Init. The list is cleared together with the
        /// content's children.
        /// </summary>
        private readonly List<MathBattleInviteItem> _sailingInviteItems = new List<MathBattleInviteItem>();

        public void SetActive(bool isActive)
        {
            btnShowInvite.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Clears the old rows first, then instantiates numberFriend copies of the row prefab.
        /// </summary>
        public void InitUI(int numberFriend)
        {
            ClearListFriend();
            for (var i = 0; i < numberFriend; i++)
            {
                var item = Instantiate(itemSailingInvite, this.listFriendContent.transform);
                _sailingInviteItems.Add(item);
            }
        }

        /// <summary>
        /// displayName is overwritten with userName, so search and UpdateItem both match on the
        /// user name. Rows are reused when the count is unchanged. Friends in the FREE or NONE
        /// state count as online. Example: 3 friends, two FREE and one OFFLINE, shows "Trực tuyến
        /// 2/3".
        /// </summary>
        public void Init(List<Friend> friends)
        {
            foreach (var friend in friends)
            {
                friend.displayName = friend.userName;
            }
            
            if(friends.Count != _sailingInviteItems.Count) 
                InitUI(friends.Count);
            
            var online = 0;
            for (var i = 0; i < friends.Count; i++)
            {
                if (friends[i].userState == ResponseInvite.FREE || friends[i].userState == ResponseInvite.NONE)
                {
                    online++;
                }

                _sailingInviteItems[i].Init(friends[i]);
            }
            this.txtStatus.text = $"Trực tuyến {online}/{friends.Count}";
        }

        private void Start()
        {
            this.btnShowInvite.onClick.AddListener(this.OnClickShowInvite);
            this.search.onValueChanged.AddListener(this.SearchFriend);
            this.refreshButton?.onClick.AddListener(this.OnRefreshButtonClicked);
        }

        /// <summary>
        /// Case-insensitive prefix match on displayName. An empty text shows every row, because
        /// every string starts with "".
        /// </summary>
        private void SearchFriend(string text)
        {
            for (var i = _sailingInviteItems.Count - 1; i >= 0; i--)
            {
                if (_sailingInviteItems[i].GetUser().displayName.ToLower().StartsWith(text.ToLower()))
                {
                    _sailingInviteItems[i].gameObject.SetActive(true);
                }
                else
                {
                    _sailingInviteItems[i].gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Requests the list again and blocks the show button for one second.
        /// </summary>
        private void OnRefreshButtonClicked()
        {
            GetDataFromServer();
            StartCoroutine(this.DelayBtnShowInvite());
        }

        private void GetDataFromServer()
        {
            UserSocketClient.SendGetListFriend();
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so childCount stays the same during the
        /// loop and every child is visited.
        /// </summary>
        private void ClearListFriend()
        {
            if (listFriendContent.transform.childCount > 0)
            {
                for (var i = 0; i < listFriendContent.transform.childCount; i++)
                {
                    Destroy(this.listFriendContent.transform.GetChild(i).gameObject);
                }
            }
            _sailingInviteItems.Clear();
        }

        /// <summary>
        /// Same deferred destroy as ClearListFriend, but the item list is left alone.
        /// </summary>
        private void ClearSearchResult()
        {
            if (searchResultContent.transform.childCount > 0)
            {
                for (var i = 0; i < searchResultContent.transform.childCount; i++)
                {
                    Destroy(this.searchResultContent.transform.GetChild(i).gameObject);
                }
            }
        }

        /// <summary>
        /// Closing the panel sends no request; opening it fetches fresh data.
        /// </summary>
        private void OnClickShowInvite()
        {
            if (objInvite.activeInHierarchy)
            {
                objInvite.SetActive(false);
            }
            else
            {
                objInvite.SetActive(true);
                GetDataFromServer();
                StartCoroutine(DelayBtnShowInvite());
            }
        }

        /// <summary>
        /// Keeps the show button disabled for one second so a burst of clicks cannot send repeated
        /// requests.
        /// </summary>
        private IEnumerator<WaitForSeconds> DelayBtnShowInvite()
        {
            btnShowInvite.interactable = false;
            yield return new WaitForSeconds(1);
            btnShowInvite.interactable = true;
        }

        /// <summary>
        /// Stops at the first row whose UpdateStatus reports a name match.
        /// </summary>
        public void UpdateItem(string userName, ResponseInvite response)
        {
            for (var i = 0; i < _sailingInviteItems.Count; i++)
            {
                var temp = _sailingInviteItems[i].UpdateStatus(userName, response);
                if (temp)
                {
                    _sailingInviteItems[i].UpdateStatus(userName, response);
                    break;
                }
            }
        }
    }
}
