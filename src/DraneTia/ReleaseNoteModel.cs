/*
 * Holds release notes as records with a read flag, keyed by id. Add skips ids already present, and
 * Remove drops every note with that id. UpdateReadStatus finds the stored note by id rather than
 * by reference. IsAnyNotesUnread reports whether any stored note is still unread.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace DraneTia
{
    public class ReleaseNoteInfo
    {
        public string id;
        public string title;
        public string description;
        public bool readStatus;

        public ReleaseNoteInfo(string _id, string _title, string _description, bool _status = false)
        {
            this.id = _id;
            this.title = _title;
            this.description = _description;
            this.readStatus = _status;
        }

        public override string ToString()
        {
            // Serializes the public fields to JSON, so id, title, description and readStatus all
            // appear in the output.
            return JsonConvert.SerializeObject(this);
        }
    }

    public class ReleaseNoteList
    {
        public List<ReleaseNoteInfo> notes = new List<ReleaseNoteInfo>();

        public void Add(string id, string title, string description, bool readStatus = false)
        {
            bool exist = IsExist(id);
            if (!exist)
            {
                ReleaseNoteInfo info = new ReleaseNoteInfo(id, title, description, readStatus);
                notes.Add(info);
            }

        }

        public void Remove(string id)
        {
            notes.RemoveAll((note) => note.id == id);
        }

        public void Clear()
        {
            notes.Clear();
        }

        public void UpdateReadStatus(ReleaseNoteInfo noteInfo, bool status)
        {
            // Matches by id, so a separate object with the same id still updates the stored note;
            // an unknown id changes nothing.
            ReleaseNoteInfo note = notes.Find((n) => n.id == noteInfo.id);

            if (note != null)
            {
                note.readStatus = status;
            }
        }

        public bool IsAnyNotesUnread()
        {
            // An empty list returns false.
            return notes.Find((n) => n.readStatus == false) != null;
        }

        public bool IsExist(string id)
        {
            return notes.Exists((note) => note.id == id);
        }
    }
}
