/*
 * Bundles the title, body text, button labels, confirm and cancel callbacks and the invite payload
 * that a room-invite notice carries.
 */
using System;
using DraneTia;
using Brirovel.Common.DTO;

namespace DraneTia
{
    public class InviteNoticeInfor
    {
        public string Tittle;
        public string Content;
        public string Confirm;
        public string Cancel;
        public Action OnConfirm;
        public Action OnCancel;
        public bool IsHideConfirm;
        public InviteRoomResponse Invite;
    }
}
