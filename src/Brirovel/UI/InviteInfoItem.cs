/*
 * Shows one invite's name in a list row and forwards delete clicks, along with that row's invite
 * data, to the owning InviteListController.
 */
using DraneTia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brirovel.UI
{
    public class InviteInfoItem : MonoBehaviour
    {
        public TMP_Text userName;
        
        public Button deleteButton;
        
        internal InviteListController controller;
        
        private InviteInfo inviteInfo;
        
        // Start is called before the first frame update
        void Start()
        {
            AddListener();
        }

        private void AddListener()
        {
            deleteButton?.onClick.AddListener(OnDeleteButtonClicked);
        }

        private void OnDeleteButtonClicked()
        {
            controller?.OnDeleteButtonClicked(inviteInfo);
        }

        public void UpdateInviteInfo(InviteInfo data)
        {
            // Stored so that a later delete click reports this invite; data must be non-null
            // because its name is read directly.
            inviteInfo = data;
            userName.text = data.name;
        }
    }
}
