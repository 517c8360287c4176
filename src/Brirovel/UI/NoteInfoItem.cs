/*
 * Displays one release note's title in a row and shows an unread icon while the note's read status
 * is false. On click it notifies the owning ReleaseNoteController and hides the icon.
 */
using DraneTia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brirovel.UI
{
    public class NoteInfoItem : MonoBehaviour
    {
        public TMP_Text version;
        public GameObject unreadIcon;
        public Button readButton;
        
        internal ReleaseNoteController controller;
        
        private ReleaseNoteInfo noteInfo;
        
        // Start is called before the first frame update
        void Start()
        {
            AddListener();
        }

        // Update is called once per frame
        void Update()
        {
            // Until UpdateDataNoteItem has set a note, there is no read status to mirror.
            if (noteInfo == null)
            {
                return;
            }

            if (noteInfo.readStatus)
            {
                unreadIcon?.SetActive(false);
            }
            else
            {
                unreadIcon?.SetActive(true);
            }
        }
        
        private void AddListener()
        {
            readButton?.onClick.AddListener(OnItemClicked);
        }
        
        private void OnItemClicked()
        {
            controller?.OnItemClicked(noteInfo);
            // The icon is hidden at once on click; the next Update shows it again unless the
            // note's readStatus is true by then.
            unreadIcon?.SetActive(false);
        }

        public void UpdateDataNoteItem(ReleaseNoteInfo data)
        {
            noteInfo = data;
            version.text = data.title;
        }
    }
}
