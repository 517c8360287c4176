/*
 * Holds the chat state shared by the chat code through one singleton. The global, room and team
 * message lists are static, and each keeps only its latest hundred messages. The instance carries
 * the selected private partner, the room and team ids, the flags that decide how the chat scene
 * opens, and the unread counters. Each Receive method appends to its own list through Add.
 */
using System.Collections.Generic;
using Brirovel.Common.DTO;
using DraneTia.APIDataType;

namespace Chat
{
    public class ChatData : Singleton<ChatData>
    {
        private const int MAX_CHATS = 100;

        public static readonly List<ChatReceiveBaseDTO> GlobalChats = new List<ChatReceiveBaseDTO>();
        public static readonly List<ChatReceiveBaseDTO> RoomChats = new List<ChatReceiveBaseDTO>();
        public static readonly List<ChatReceiveBaseDTO> TeamChats = new List<ChatReceiveBaseDTO>();

        public ObjectChatResult ChatObjectData { get; set; }
        public FriendData PrivateFriendData { get; set; }
        public bool IsFromAddFriendUI { get; set; }
        public bool IsCalledChatPrivate { get; set; }
        public bool IsOpenFromFriend { get; set; }
        public bool IsSetupDone { get; set; }
        public string RoomId { get; set; } = string.Empty;
        public string TeamId { get; set; } = string.Empty;
        public int NumberNotifyGlobal { get; set; }
        public int NumberNotifyRoom { get; set; }
        public int NumberNotifyPrivate { get; set; }

        public void ReceiveGlobalMessage(GlobalChatReceiveDTO chat)
        {
            Add(GlobalChats, chat);
        }

        public void ReceiveRoomMessage(ChatInRoomReceiveDTO chat)
        {
            Add(RoomChats, chat);
        }

        public void ReceiveTeamMessage(ChatInRoomReceiveDTO chat)
        {
            Add(TeamChats, chat);
        }

        /// <summary>
        /// Appends the message, then drops the entry at index 0 once the count passes MAX_CHATS.
        /// For example, the 101st message removes the first one, so the list stays at 100.
        /// RemoveAt(0) shifts every remaining element down by one.
        /// </summary>
        private static void Add(List<ChatReceiveBaseDTO> chats, ChatReceiveBaseDTO chat)
        {
            chats.Add(chat);
            if (chats.Count > MAX_CHATS)
            {
                chats.RemoveAt(0);
            }
        }
    }
}
