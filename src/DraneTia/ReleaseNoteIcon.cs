/*
 * Shows either the new-notification icon or the default icon, depending on whether the release
 * note list holds any unread note. The list is read in Start and again each time
 * UpdateNotificationIcon is called; nothing here watches the list for changes.
 */
using PlayFab.Internal;
using UnityEngine;

namespace DraneTia
{
    public class ReleaseNoteIcon : SingletonMonoBehaviour<ReleaseNoteIcon>
    {
        [SerializeField] GameObject defaultNotification;
        [SerializeField] GameObject newNotification;

        void Start()
        {
            UpdateNotificationIcon();
        }

        public void UpdateNotificationIcon()
        {
            ReleaseNoteList noteList = null;
            if (ReleaseNoteController.Instance)
            {
                noteList = ReleaseNoteController.Instance.noteList;
            }

            // If no controller exists yet, both icons keep their current state.
            if (noteList == null)
            {
                return;
            }

            if (noteList.IsAnyNotesUnread())
            {
                // Each object is checked separately because either may be unassigned.
                if (newNotification)
                {
                    newNotification.SetActive(true);
                }

                if (defaultNotification)
                {
                    defaultNotification.SetActive(false);
                }
            }
            else
            {
                if (newNotification)
                {
                    newNotification.SetActive(false);
                }

                if (defaultNotification)
                {
                    defaultNotification.SetActive(true);
                }
            }
        }
    }
}
