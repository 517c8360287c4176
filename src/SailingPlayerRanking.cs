/*
 * Shows one row of the ranking table. Init fixes the row number and shows its rank marker.
 * UpdateValue fills the name, score, avatar and owner key from a PlayerGameDTO, and highlights the
 * row when it belongs to the local user. Reset restores the alternating background.
 */
using System.Collections.Generic;
using Brirovel.Common.DTO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SailingPlayerRanking : MonoBehaviour
{
    [SerializeField] private List<GameObject> stt;
    [SerializeField] private List<GameObject> backGrounds;
    [SerializeField] private TextMeshProUGUI tmpName;
    [SerializeField] private TextMeshProUGUI score;
    [SerializeField] private GameObject iconKey;
    [SerializeField] private Image avatar;
    [SerializeField] private List<Sprite> avatars = new List<Sprite>();
    private int _stt;
    public void Init(int sttVar)
    {
        _stt = sttVar;
        stt[sttVar].SetActive(true);
    }

    public bool UpdateValue(PlayerGameDTO player)
    {
        bool check = false;
        // The name is compared case-insensitively with the local user's name; the return value
        // tells the caller whether this row belongs to the local player.
        if (player.DisplayName.ToUpper().Equals(Config.Instance.UserInfo.displayName.ToUpper()))
        {
            backGrounds[0].SetActive(false);
            backGrounds[1].SetActive(false);
            backGrounds[2].SetActive(true);
            check = true;
        }
        else
        {
            // Reset also writes Empty into the name, which is overwritten a few lines later.
            Reset();
        }

        tmpName.text = player.DisplayName;

        if (player.IsCaptain)
        {
            tmpName.text = "<color=yellow>" + tmpName.text + "</color>";
        }

        iconKey.SetActive(player.IsRoomOwner);

        score.text = player.InvidualScore.ToString();
        avatar.sprite = avatars[player.CharacterIndex];
        return check;
    }

    public void Reset()
    {
        tmpName.text = "Empty";

        // Even rows use background 0 and odd rows use background 1; for example, row 3 gets
        // background 1.
        if (_stt % 2 == 0)
        {
            backGrounds[0].SetActive(true);
            backGrounds[1].SetActive(false);
        }
        else
        {
            backGrounds[0].SetActive(false);
            backGrounds[1].SetActive(true);
        }

        backGrounds[2].SetActive(false);
    }
}
