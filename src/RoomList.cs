/*
 * Room list panel. It wires the create, quick-join, refresh and exit buttons, and
 * GenerateRoomItems rebuilds the rows from server results. Rows are reused from the _items pool,
 * and new instances are made only when there are more results than pooled rows. Refresh and quick
 * join show a loading overlay whose callbacks report a failed or silent server. Start marks the
 * list as opened in the shared RoomData, which RoomUI reads to reopen it.
 */
using System.Collections.Generic;
using DraneTia.APIDataType;
using Brirovel.ClientSocket;
using Brirovel.Room;
using UnityEngine;
using UnityEngine.UI;

public class RoomList : MonoBehaviour
{
    [SerializeField] private Button btnCreateRoom;
    [SerializeField] private Button btnQuickJoin;
    [SerializeField] private Button btnExit;
    [SerializeField] private Button btnRefresh;
    [SerializeField] private Transform content;
    [SerializeField] private RoomItem itemPrefab;

    /// <summary>
    /// Holds every row ever instantiated. It only grows, and rows beyond the current result count
    /// stay hidden.
    /// </summary>
    private Queue<RoomItem> _items = new Queue<RoomItem>();

    /// <summary>
    /// Working copy of _items for one rebuild, so dequeuing from it leaves the pool itself intact.
    /// </summary>
    private Queue<RoomItem> _temp;


    public void Start()
    {
        btnExit.onClick.AddListener(OnClickExit);
        btnCreateRoom.onClick.AddListener(OnClickCreateRoom);
        btnRefresh.onClick.AddListener(OnClickRefresh);
        btnQuickJoin.onClick.AddListener(OnClickQuickJoin);
        // RoomUI.SetupUI later checks this flag and clears it to bring the list back when the
        // scene is shown again.
        Singleton<RoomData>.Instance.IsOpenListRoom = true;

    }

    private void OnClickQuickJoin()
    {
        UserSocketClient.SendQuickJoinRoomRequest();

        Singleton<LoadingManager>.Instance.Show(true, () =>
        {
            Singleton<Notice>.Instance.Show("Thông báo", "Máy chủ không phản hồi, bạn thử lại nhé...", "", "Đóng", null, null, true);
            Debug.LogError("Quick join not response");
        }, null, 10f);
    }

    private void OnClickRefresh()
    {
        // Stays disabled until one of the overlay's two callbacks re-enables it, so repeated
        // clicks cannot stack requests.
        btnRefresh.interactable = false;
        Singleton<LoadingManager>.Instance.Show(true, () =>
        {
            Debug.LogError("time out");
            Singleton<Notice>.Instance.Show("Thông báo", "Có lỗi xảy ra, vui lòng thử lại!", "", "Đóng", null, null, true);
            btnRefresh.interactable = true;
        }, () => { btnRefresh.interactable = true; }, 5f);
        // Game types other than these three send no request, leaving only the overlay callbacks to
        // re-enable the button.
        switch (Singleton<RoomData>.Instance.GameType)
        {
            case GameType.TypingGame:
                {
                    API.GetListRoom("TypingGame");
                    break;
                }
            case GameType.MathBattleGame:
                API.GetListRoom("MathBattleGame");
                break;
            case GameType.SailingGame:
                API.GetListRoom("SailingGame");
                break;
        }
    }

    private void OnClickCreateRoom()
    {
        RoomUI.Instance.InitRoomCreate();
    }

    private void OnClickExit()
    {
        gameObject.SetActive(false);
        RoomUI.Instance.ShowDialog();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void GenerateRoomItems(List<RoomGame> dataResults)
    {
        _temp = new Queue<RoomItem>(_items);

        // All pooled rows are hidden first, so rows left over from a longer earlier list do not
        // stay visible.
        foreach (var item in _temp)
        {
            item.gameObject.SetActive(false);
        }


        // With 5 pooled rows and 3 results, rows 1-3 are reused and 2 stay hidden. With 7 results,
        // all 5 are reused and 2 new rows are instantiated and added to the pool.
        for (int i = 0; i < dataResults.Count; i++)
        {
            if (_temp.Count > 0)
            {
                RoomItem item = _temp.Dequeue();
                item.gameObject.SetActive(true);
                // Row numbers shown to the user start at 1.
                item.Init(i + 1, dataResults[i]);
            }
            else
            {
                RoomItem item = Instantiate(itemPrefab, content);
                item.Init(i + 1, dataResults[i]);
                _items.Enqueue(item);
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
