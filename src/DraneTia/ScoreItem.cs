/*
 * Fills one leaderboard row from a PlayFab PlayerLeaderboardEntry. The row shows the rank, a name
 * cut to 12 characters, and a score and a time that are both unpacked from the single StatValue.
 */
using System;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

namespace DraneTia
{
    public class ScoreItem : MonoBehaviour
    {
        [SerializeField] Text RangeTxt;
        [SerializeField] Text NameTxt;
        [SerializeField] Text ScoreTxt;
        [SerializeField] Text TimeTxt;
        [SerializeField] Image Background;
        [SerializeField] Sprite FillMyPlayer, FillNormal;

        public void Init(PlayerLeaderboardEntry item, bool isPlayer = false)
        {
            // Position is zero-based, so the top entry shows 1.
            RangeTxt.text = (item.Position + 1).ToString();
            if (String.IsNullOrEmpty(item.DisplayName))
            {
                // Falls back to the PlayFab id when there is no display name; the id is shown
                // uncut.
                NameTxt.text = item.PlayFabId;
            }
            else
            {
                NameTxt.text = item.DisplayName.Length < 12 ? item.DisplayName : item.DisplayName.Substring(0, 12);
            }
                
            // StatValue packs two numbers: the millions part is the score, and the remainder below
            // a million is subtracted from 1000 to give the time. For example, 5,000,250 gives
            // score 5 and time 750.
            int mess = item.StatValue / 1000000;
            ScoreTxt.text = mess.ToString();

            int time = 1000 - (item.StatValue % 1000000);
            TimeTxt.text = time.ToString();
            this.gameObject.SetActive(true);
            Background.sprite = isPlayer ? FillMyPlayer : FillNormal;
            if (item.Position == 0)
            {
                // localScale is multiplied, not assigned, so calling Init again on the same row
                // enlarges the label further.
                RangeTxt.transform.localScale *= 2f;
            }
            else if (item.Position == 1)
            {
                RangeTxt.transform.localScale *= 1.6f;
            }
            else if (item.Position == 2)
            {
                RangeTxt.transform.localScale *= 1.3f;
            }
            else if (isPlayer)
            {
                Debug.Log("aaa");
                Background.sprite = FillMyPlayer;
            }
            else
            {
                Background.sprite = FillNormal;
            }
        }
    }
}
