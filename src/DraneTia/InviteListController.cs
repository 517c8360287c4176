/*
 * Owns the InviteList behind the invite view and exposes itself through a static Instance. Start
 * gives the view the list's invites collection as its model, along with a binder that fills each
 * row. The list is emptied every time the component is enabled, so entries added before that are
 * dropped. Row deletions come back through OnDeleteButtonClicked.
 */
using UnityEngine;
using Brirovel.UI;

namespace DraneTia
{
    public class InviteListController : MonoBehaviour
    {
        public static InviteListController Instance;
        public InviteListViewController inviteController;
        [HideInInspector]
        public InviteList inviteList;

        private void Awake()
        {
            Instance = this;
            inviteList = new InviteList();
        }

        private void Start()
        {
            if (inviteController != null)
            {
                inviteController.model = inviteList.invites;
                inviteController.binder = BindListItem;
            }
        }

        private void OnEnable()
        {
            // On first enable this runs after Awake, so inviteList already exists.
            inviteList.Clear();
        }

        public void AddUser(InviteInfo info)
        {
            // Only the name is kept; the incoming chatUserStatus is dropped, and the stored entry
            // starts at zero.
            inviteList.Add(info.name);
        }

        public void Clear()
        {
            inviteList.Clear();
        }

        private void BindListItem(GameObject item, InviteInfo data)
        {
            InviteInfoItem inviteItem = item.GetComponent<InviteInfoItem>();

            if (inviteItem)
            {
                inviteItem.controller = this;
                inviteItem.UpdateInviteInfo(data);
                inviteItem.transform.localScale = Vector3.one;
            }
        }

        internal void OnDeleteButtonClicked(InviteInfo inviteInfo)
        {
            inviteList.Remove(inviteInfo.name);
        }
    }
}
