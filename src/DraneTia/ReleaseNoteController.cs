/*
 * Owns the single ReleaseNoteList behind the release note view and exposes itself through a static
 * Instance set in Awake. Start gives the view the list's own notes collection as its model, so
 * later adds and clears show up without reassigning the model. The read-all button and item clicks
 * mark notes read through the list. Callers switch between the notify and no-notify dialogs with
 * ShowNotify and ShowNotNotify.
 */
using System.Collections.Generic;
using Brirovel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DraneTia
{
    public class ReleaseNoteController : MonoBehaviour
    {
        public static ReleaseNoteController Instance;
        public ReleaseNoteListViewController noteController;
        [HideInInspector]
        public ReleaseNoteList noteList;
        [SerializeField]
        private Button readAllButton;
        [SerializeField]
        private List<GameObject> NotifyDialogElements = new List<GameObject>();
        [SerializeField]
        private GameObject notNotifyDialog;

        private void Awake()
        {
            // The last instance to wake replaces earlier ones; ReleaseNoteIcon reads noteList
            // through this field.
            Instance = this;
            noteList = new ReleaseNoteList();
            if (readAllButton)
            {
                readAllButton.onClick.AddListener(OnReadAllButtonClicked);
            }
        }

        private void Start()
        {
            if (noteController != null)
            {
                // Relies on Awake having created noteList; the view and the controller share the
                // same List object.
                noteController.model = noteList.notes;
                noteController.binder = BindListItem;
            }
        }

        private void OnEnable()
        {

        }

        public void ShowNotNotify()
        {
            notNotifyDialog.SetActive(true);
            foreach (var item in NotifyDialogElements)
            {
                item.SetActive(false);
            }
        }

        public void ShowNotify()
        {
            notNotifyDialog.SetActive(false);
            foreach (var item in NotifyDialogElements)
            {
                item.SetActive(true);
            }
        }

        public void AddNote(ReleaseNoteInfo info)
        {
            noteList.Add(info.id, info.title, info.description, info.readStatus);
        }

        public void Clear()
        {
            noteList.Clear();
        }

        private void BindListItem(GameObject item, ReleaseNoteInfo data)
        {
            NoteInfoItem noteItem = item.GetComponent<NoteInfoItem>();

            if (noteItem)
            {
                noteItem.controller = this;
                noteItem.UpdateDataNoteItem(data);
            }
        }

        private void OnReadAllButtonClicked()
        {
            // UpdateReadStatus changes a note's field, not the list, so the foreach enumeration
            // stays valid.
            foreach (var note in noteList.notes)
            {
                noteList.UpdateReadStatus(note, true);
            }
        }

        internal void OnItemClicked(ReleaseNoteInfo noteInfo)
        {
            if (noteInfo == null)
            {
                return;
            }

            // Marks the note read by id; nothing here refreshes ReleaseNoteIcon.
            noteList.UpdateReadStatus(noteInfo, true);


        }
    }
}
