/*
 * One team entry in a vote list. Setup shows the team sprite and a 1-based label for a 0-based id,
 * and a click on the vote button reports the stored id through VoteAction.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace DraneTia
{
    public class ArenaTeamVoteItemUI : MonoBehaviour
    {
        public Action<int> VoteAction;
        [SerializeField] Image ImageTeam;
        [SerializeField] TMP_Text TeamIdText;
        [SerializeField] Button VoteButton;
        int Id;

        // Start is called before the first frame update
        void Start()
        {
            VoteButton.onClick.AddListener(() =>
            {
                // Id is read when the click happens, so a Setup call made after Start still
                // changes what is reported. Nothing is sent if no handler is attached.
                VoteAction?.Invoke(Id);
            });
        }

        public void Setup(Sprite TeamColor, int _id)
        {
            ImageTeam.sprite = TeamColor;
            // An id of 0 is shown as "1", an id of 2 as "3".
            TeamIdText.text = (_id + 1).ToString();
            Id = _id;
        }

        public void SetInteractOnVote(bool enable)
        {
            VoteButton.interactable = enable;
        }
    }
}
