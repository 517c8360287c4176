/*
 * Runs the friend invite panel. It builds two parallel sets of SailingInviteItem rows, one for the
 * full friend list and one for search results, and fills both from the same Friend list. The
 * search set is filtered by name prefix as the user types or clicks. Opening the panel or pressing
 * refresh sends a friend-list request through UserSocketClient and locks the show button for one
 * second. UpdateItem applies per-friend status changes, and it depends on both lists holding the
 * same friend at the same index.
 */
using Brirovel.ClientSocket;
using Brirovel.Room;
using Brirovel.Room.DTO;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SailingInvite : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtStatus;
    [SerializeField] private Button btnShowInvite;
    [SerializeField] private GameObject objInvite;

    [SerializeField] private GameObject listFriendContent;
    [SerializeField] private GameObject searchResultContent;
    [SerializeField] private SailingInviteItem itemSailingInvite;
    [SerializeField] private TMP_InputField search;
    [SerializeField] private SailingSearchFriendInvite searchResult;
    [SerializeField] private Button refreshButton;

    private List<SailingInviteItem> _sailingInviteItems = new List<SailingInviteItem>();
    private List<SailingInviteItem> _searchResult = new List<SailingInviteItem>();

    public void DisableShowing()
    {
        btnShowInvite.interactable = false;
        objInvite.SetActive(false);
    }

    /// <summary>
    /// Every existing row in both containers is destroyed before new rows are created, so
    /// afterwards both lists hold exactly numberFriend entries.
    /// </summary>
    public void InitUI(int numberFriend)
    {
        ClearListFriend();
        ClearSearchResult();
        for (int i = 0; i < numberFriend; i++)
        {
            var item = Instantiate(itemSailingInvite, listFriendContent.transform);
            _sailingInviteItems.Add(item);

            SailingInviteItem searResultItem = Instantiate(itemSailingInvite, searchResultContent.transform);
            _searchResult.Add(searResultItem);
        }
    }

    public void Init(List<Friend> friends)
    {
        // Rows are rebuilt only when the friend count changes; otherwise the existing rows are
        // refilled in place.
        if (friends.Count != _sailingInviteItems.Count)
        {
            InitUI(friends.Count);
        }
        
        int countOnline = 0;
        for (int i = 0; i < friends.Count; i++)
        {
            // Both FREE and NONE count as online, which matches SailingInviteItem treating NONE as
            // FREE.
            if (friends[i].userState == ResponseInvite.FREE || friends[i].userState == ResponseInvite.NONE)
            {
                countOnline++;
            }
            _sailingInviteItems[i].Init(friends[i]);
            _searchResult[i].Init(friends[i]);
        }

        txtStatus.text = "Trực tuyến " + countOnline + "/" + friends.Count;
    }

    void Start()
    {
        btnShowInvite.onClick.AddListener(OnClickShowInvite);
        search.onValueChanged.AddListener(SearchFriend);
        
        // The null-conditional skips wiring the listener when no refresh button is assigned.
        refreshButton?.onClick.AddListener(OnRefreshButtonClicked);
    }

    private void SearchFriend(string text)
    {
        // The match is a case-insensitive prefix test on displayName, so an empty search text
        // shows every row.
        for (int i = _searchResult.Count -1; i >= 0 ; i--)
        {
            if (_searchResult[i].GetUser().displayName.ToLower().StartsWith(text.ToLower()))
            {
                _searchResult[i].gameObject.SetActive(true);
            }
            else
            {
                _searchResult[i].gameObject.SetActive(false);
            }
        }
    }

    private void OnRefreshButtonClicked()
    {
        GetDataFromServer();
        
        StartCoroutine(DelayBtnShowInvite());
    }
    
    private void GetDataFromServer()
    {
        UserSocketClient.SendGetListFriend();
    }

    private void ClearListFriend()
    {
        if (listFriendContent.transform.childCount > 0)
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount stays the same
            // during this loop and every child is reached by index.
            for (int i = 0; i < listFriendContent.transform.childCount; i++)
            {
                Destroy(listFriendContent.transform.GetChild(i).gameObject);
            }
        }
        
        _sailingInviteItems.Clear();
    }

    private void ClearSearchResult()
    {
        if (searchResultContent.transform.childCount > 0)
        {
            for (int i = 0; i < searchResultContent.transform.childCount; i++)
            {
                Destroy(searchResultContent.transform.GetChild(i).gameObject);
            }
        }
        
        _searchResult.Clear();
    }

    private void OnClickShowInvite()
    {
        if (objInvite.activeInHierarchy)
        {
            objInvite.SetActive(false);
            return;
        }

        objInvite.SetActive(true);
        
        GetDataFromServer();
        
        StartCoroutine(DelayBtnShowInvite());
    }

    private IEnumerator DelayBtnShowInvite()
    {
        btnShowInvite.interactable = false;
        yield return new WaitForSeconds(1);
        btnShowInvite.interactable = true;
    }

    private void Update() {
        // While the left mouse button is held, the search popup stays open only if the pointer is
        // over it or the search field has focus. While the field has focus, the filter is
        // re-applied.
        if(Input.GetMouseButton(0)) {
            
            if(!searchResult.isMouseHover && !search.isFocused) {
                searchResult.gameObject.SetActive(false);
            } else {
                searchResult.gameObject.SetActive(true);
            }

            if(search.isFocused) {
                SearchFriend(search.text);
            }
        }

    }

    public void UpdateItem(string userName, ResponseInvite response)
    {
        for (int i = 0; i < _sailingInviteItems.Count; i++)
        {
            // UpdateStatus returns true only for the row whose name matches, so the search row at
            // the same index is updated and the loop stops at the first match.
            if (_sailingInviteItems[i].UpdateStatus(userName, response))
            {
                _searchResult[i].UpdateStatus(userName, response);
                break;
            }
        }
    }
}
