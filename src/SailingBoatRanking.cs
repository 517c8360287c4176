/*
 * Builds and refreshes one boat's ranking panel. Init turns on the default background and the rank
 * icon for the given index, then creates one player row per boat slot from SailingData.
 * UpdateValue later fills those rows from a BoatInfoDTO, sorted by individual score.
 */
using System.Collections.Generic;
using System.Linq;
using Brirovel.Common.DTO;
using TMPro;
using UnityEngine;

public class SailingBoatRanking : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> backGrounds;

    [SerializeField]
    private List<GameObject> iconRanks;

    [SerializeField]
    private List<GameObject> avatars;

    [SerializeField]
    private SailingPlayerRanking playerRankingPrefab;

    [SerializeField]
    private TextMeshProUGUI txtScore;

    [SerializeField]
    private GameObject listPlayer;

    private List<SailingPlayerRanking> _playerRankings = new List<SailingPlayerRanking>();

    public void Init(int index)
    {
        backGrounds[0].SetActive(true);
        iconRanks[index].SetActive(true);
        AddPlayers();
    }

    public void AddPlayers()
    {
        // NumberSlotInBoat must already be set in SailingData; each call appends rows, so calling
        // it twice doubles them.
        for (int i = 0; i < Singleton<SailingData>.Instance.NumberSlotInBoat; i++)
        {
            SailingPlayerRanking player = Instantiate(playerRankingPrefab, listPlayer.transform);
            player.Init(i);
            _playerRankings.Add(player);
        }
            
    }

    public void UpdateValue(BoatInfoDTO boat)
    {
        Reset();
        txtScore.text = boat.Score.ToString();
        avatars[boat.Index].SetActive(true);

        // Highest individual score first, ties broken by the lower seat: scores 8 at seat 1, 8 at
        // seat 0 and 5 at seat 2 give the order seat 0, seat 1, seat 2.
        var listDataPlayers = boat.ListPlayerSocket.OrderBy(x => -x.InvidualScore).ThenBy(x => x.PositionIndex).ToList();

        for (int i = 0; i < listDataPlayers.Count; i++)
        {
            // The boat's player count must not exceed the rows made by AddPlayers. A row returning
            // true switches to the highlighted background, which stays until the next Reset.
            if (_playerRankings[i].UpdateValue(listDataPlayers[i]))
            {
                HighlightBackGround();
            }
                
        }
            

        for (int i = listDataPlayers.Count; i < _playerRankings.Count; i++)
        {
            _playerRankings[i].Reset();
        }
    }

    private void Reset()
    {
        foreach (var avatar in avatars)
        {
            avatar.SetActive(false);
        }

        backGrounds[0].SetActive(true);
        backGrounds[1].SetActive(false);
    }

    public void HighlightBackGround()
    {
        backGrounds[1].SetActive(true);
        backGrounds[0].SetActive(false);
    }
}
