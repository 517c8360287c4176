/*
 * Scoreboard panel for the sailing game. Init builds one row per boat from SailingData, the show
 * button asks the server for scores, and UpdateValue fills the rows in ranked order and opens the
 * panel. The show button stays disabled from Start until EnableShowing is called. ShowBtnExitRoom
 * swaps the close button for a back button that opens the confirm popup.
 */
using System.Collections.Generic;
using System.Linq;
using Brirovel.Common.DTO;
using UnityEngine;
using UnityEngine.UI;

public class SailingRanking : MonoBehaviour
{
    [SerializeField] private Button btnShowRanking;
    [SerializeField] private Button btnClose;
    [SerializeField] private GameObject objRanking;
    [SerializeField] private Transform content;
    [SerializeField] private SailingBoatRanking sailingBoatRanking;
    [SerializeField] private Button btnBack;

    /// <summary>
    /// Rows created by AddBoats, kept in display order so UpdateValue can pair row i with the i-th
    /// ranked boat.
    /// </summary>
    private List<SailingBoatRanking> _boatRankings = new List<SailingBoatRanking>();

    private void Start()
    {
        btnShowRanking.interactable = false;
        btnShowRanking.onClick.AddListener(OnClickShowRanking);

        btnClose.onClick.AddListener(OnClickClose);
        btnBack.onClick.AddListener(OnClickBack);
    }

    public void Init()
    {
        ClearItems();
        _boatRankings.Clear();
        AddBoats();
    }

    private void OnClickBack()
    {
        SailingGame.Instance.ShowPopupConfirm();
    }

    private void AddBoats()
    {
        Debug.Log(Singleton<SailingData>.Instance.NumberBoat);
        for (var i = 0; i < Singleton<SailingData>.Instance.NumberBoat; i++)
        {
            var boatRanking = Instantiate(this.sailingBoatRanking, content);
            boatRanking.Init(i);
            _boatRankings.Add(boatRanking);
        }
    }

    private void ClearItems()
    {
        if (content.childCount > 0)
        {
            // Destroy only takes effect at the end of the frame, so childCount stays fixed while
            // this loop visits every child.
            for (int i = 0; i < content.childCount; i++)
            {
                Destroy(content.GetChild(i).gameObject);
            }
        }
    }

    private void OnClickClose()
    {
        objRanking.SetActive(false);
    }

    private void OnClickShowRanking()
    {
        SailingSocketClient.SendRequestScoreBoard();
    }

    public void UpdateValue(List<BoatInfoDTO> boats)
    {
        // Highest score comes first and ties go to the lower Index: scores 5 (index 0), 8 (index
        // 1) and 8 (index 2) rank as index 1, 2, 0.
        boats = boats.OrderBy(x => -x.Score).ThenBy(x => x.Index).ToList();
        // Stops at the shorter of the two lists, so extra boats or extra rows are left as they
        // were.
        for (int i = 0; i < _boatRankings.Count && i < boats.Count; i++)
        {
            _boatRankings[i].UpdateValue(boats[i]);
        }
        objRanking.SetActive(true);
    }


    public void EnableShowing()
    {
        btnShowRanking.interactable = true;
    }

    public void ShowBtnExitRoom()
    {
        btnBack.gameObject.SetActive(true);
        btnClose.gameObject.SetActive(false);
    }
}
