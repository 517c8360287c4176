/*
 * Defines the data shapes exchanged with a backend. These are response envelopes that carry
 * success, message, code and data, payload records for accounts, books, shop items, stars,
 * friends, chat, rooms and gifts, and request bodies such as CreateRoomDto and SendGiftRequestDTO.
 * The generic DataAPI<T> and DataAPIList<T> give the same envelope for any payload, while several
 * classes repeat it with a fixed data type. Apart from constructors that copy arguments into
 * fields, the classes hold no logic. Field names double as payload keys, so renaming or retyping a
 * field changes what a serializer binds. Unity's built-in serializer skips Dictionary, object and
 * nullable fields, so those stay at their defaults unless a serializer that supports them fills
 * them.
 */
using Brirovel.Common.Enum;
using Brirovel.Room;
using System;
using System.Collections.Generic;
using _1.Game.Scripts.DTO;

using UnityEngine;

namespace DraneTia.APIDataType
{
        #region All Response API DTO For Class
        /// <summary>
        /// Envelope that pairs the status fields success, message and code with one Data payload.
        /// </summary>
        [Serializable]
        public class MessageDetails
        {
            public bool success;
            public string message;
            public int code;
            public Data data;
        }

        /// <summary>
        /// Flat account record that mixes token strings with profile fields; snake_case and
        /// camelCase keys sit side by side, so each field must keep the exact spelling of its key.
        /// </summary>
        [Serializable]
        public class Data
        {
            public string id;
            public string refresh_token;
            public string access_token;
            public string email;
            public string address;
            public string userName;
            public string firstname;
            public string lastname;
            public string school_name;
            public string displayName;
        }

        [Serializable]
        public class Character
        {
            public string characterId;
        }

        /// <summary>
        /// Same envelope shape as MessageDetails, but data is a plain string.
        /// </summary>
        [Serializable]
        public class GameVersion
        {
            public bool success;
            public int code;
            public string message;
            public string data;
        }

        [Serializable]
        public class Notification
        {
            public string id;
            public string title;
            public string description;
        }
        /// <summary>
        /// Envelope whose data is a single bool.
        /// </summary>
        [Serializable]
        public class UserCheck
        {
            public bool success;
            public int code;
            public string message;
            public bool data;
        }
        /// <summary>
        /// Envelope whose data is a single int.
        /// </summary>
        [Serializable]
        public class MaxUserPerLobbyRoom
        {
            public bool success;
            public int code;
            public string message;
            public int data;
        }
        [Serializable]
        public class AfterUnlockStt
        {
            public int remainingGold;
        }
        /// <summary>
        /// canAccess arrives with the payload; nothing here derives it from levelToUnlock or
        /// goldToUnlock.
        /// </summary>
        [Serializable]
        public class LandInfor
        {
            public string id;
            public int landIndex;
            public string name;
            public object description;
            public int levelToUnlock;
            public int goldToUnlock;
            public int expReward;
            public bool canAccess;
        }

        /// <summary>
        /// lastReadingPage sits beside totalPage, and nothing here keeps it within that range.
        /// </summary>
        [Serializable]
        public class BookData
        {
            public string id;
            public string title;
            public string author;
            public int totalPage;
            public string coverUrl;
            public string url;
            public int lastReadingPage;
            public int gold;
            public bool received;
        }

        [Serializable]
        public class BookCategoryData
        {
            public string id;
            public string name;
        }

        /// <summary>
        /// One batch of BookData with a pageCount beside it; the index of the current page is not
        /// part of the record.
        /// </summary>
        [Serializable]
        public class BookListData
        {
            public List<BookData> results;
            public int pageCount;
        }

        [Serializable]
        public class ReadingPage
        {
            public string bookId;
            public int lastPage;
        }
        
        [Serializable]
        public class LogKibana
        {
            public string tittle;
            public string content;
        }

        [Serializable]
        public class ExpLevel
        {
            public int level;
            public int exp;
        }

        [Serializable]
        public class ItemData
        {
            public string id;
            public string name;
            public string description;
            public int gold;
            public int itemType;
            public int index;
            public bool received;
            public int itemTier;
        }

        /// <summary>
        /// Inherits every ItemData field, so one payload object fills both the base item fields and
        /// these stats.
        /// </summary>
        [Serializable]
        public class ShopCharacterData : ItemData
        {
            public string characteristics;
            public int intelligence;
            public int reloadSpeed;
            public int energy;
            public int strength;
            public int movementSpeed;
        }

        /// <summary>
        /// Same pattern as ShopCharacterData: the ItemData fields plus color and glamour.
        /// </summary>
        [Serializable]
        public class ShopBalloonData : ItemData
        {
            public string color;
            public int glamour;
        }

        /// <summary>
        /// Uses two typed lists rather than one ItemData list, so each element keeps its subclass
        /// fields; the balloon list binds only to a key spelled ballons, as the field is named.
        /// </summary>
        [Serializable]
        public class ShopData
        {
            public List<ShopCharacterData> characters;
            public List<ShopBalloonData> ballons;
        }

        [Serializable]
        public class Star
        {
            public int star;
        }

        [Serializable]
        public class DataStar
        {
            public string id;
            public string userName;
            public int star;
        }

        /// <summary>
        /// Field names carry the prefixes TotalStar_ and user_, so they bind only to keys with
        /// those exact prefixes.
        /// </summary>
        [Serializable]
        public class DataTotalStar
        {
            public string TotalStar_id;
            public string TotalStar_user_id;
            public string user_userName;
            public int TotalStar_star;
        }

        [Serializable]
        public class DataTotalStarList
        {
            public List<DataTotalStar> items;
        } 
        [Serializable]
        public class Characters
        {
            public string id;
            public int characterIndex;
            public string name;
        }
        [Serializable]
        public class LoginInfo
        {
            public string imeiId;
            public string sessionId;
        }
        /// <summary>
        /// Position components are float here, while DomainInfo uses the same three names as
        /// double, so copying from DomainInfo needs an explicit cast.
        /// </summary>
        [Serializable]
        public class UserInfo
        {
            public string id;
            public string userName;
            public string email;
            public int totalStar;
            public int totalExp;
            public int level;
            public string firstName;
            public string lastName;
            public string displayName;
            public string address;
            public string phoneNumber;
            public string schoolName;
            public string description;
            public object dateOfBirth;
            public int expToNextLevel;
            public float playerPositionX;
            public float playerPositionY;
            public float playerPositionZ;
            public List<Characters> characters;
            /// <summary>
            /// lastSelectedCharacterId and lastSelectedCharacterIndex are separate fields, and
            /// nothing here keeps them consistent with each other or with characters.
            /// </summary>
            public string lastSelectedCharacterId;
            public int lastSelectedCharacterIndex;
            public List<ExpLevel> expLevel;
            public List<FittingUser> equipment;
            public bool isLiked;
            public int totalLike;
            public int indexAvatarFrame;
        }

        [Serializable]
        public class TimeCertificateExam
        {
            public string startTime;
            public string endTime;
        }

        
        /// <summary>
        /// Friend record that can be filled by a serializer or by the constructors below.
        /// </summary>
        [Serializable]
        public class FriendData
        {
            public string userId;
            public string userName;
            public int level;
            public int lastSelectedCharacterIndex;
            public string nickName;
            public int relationship;
            public string sentRequestAddFriendMessage;
            public bool isNewFriend;
            public bool isNewRequest;
            
            public Fittings fittings;
            public bool hasGiftDoNotReceived;
            public bool canSendGift;
            /// <summary>
            /// Nullable, so the two shorter constructors leave it null; the full constructor takes
            /// a non-nullable DateTime and always sets it.
            /// </summary>
            public DateTime? UpdatedAt;
            /// <summary>
            /// Declaring other constructors removes the implicit parameterless one, and serializers
            /// that create the object before filling its fields need it.
            /// </summary>
            public FriendData()
            {
            }

            /// <summary>
            /// Leaves relationship at 0, fittings at null, both gift flags at false and UpdatedAt
            /// at null.
            /// </summary>
            public FriendData(string uId, string uName, int lv, int charIndex, string nicName, string mess, bool isNewFri, bool isNewRq)
            {
                userId = uId;
                userName = uName;
                level = lv;
                lastSelectedCharacterIndex = charIndex;
                nickName = nicName;
                isNewFriend = isNewFri;
                isNewRequest = isNewRq;
                sentRequestAddFriendMessage = mess;
            }

            /// <summary>
            /// The parameter nickName shadows the field of the same name, which is why that
            /// assignment uses this.
            /// </summary>
            public FriendData(string uId, string uName, int lv, int charIndex, string nickName, string mess,
                bool isNewFri, bool isNewRq, bool hasGiftDoNotReceived, bool canSendGift, DateTime updateAt)
            {
                userId = uId;
                userName = uName;
                level = lv;
                lastSelectedCharacterIndex = charIndex;
                this.nickName = nickName;
                isNewFriend = isNewFri;
                isNewRequest = isNewRq;
                sentRequestAddFriendMessage = mess;
                this.hasGiftDoNotReceived = hasGiftDoNotReceived;
                this.canSendGift = canSendGift;
                this.UpdatedAt = updateAt;
            }
        }
        
        /// <summary>
        /// One string per body slot, with upper-case names matching the keys; other classes hold
        /// the same data as a Dictionary keyed by BodyPositionEnum.
        /// </summary>
        [Serializable]
        public class Fittings
        {
            public string HEAD;
            public string UPPER_BODY;
            public string LOWER_BODY;
            public string FOOT;
        }
        
        [Serializable]
        public class Item
        {
            public string itemId;
            public string itemName;
            public int index;
            public int amount;
            public string description;
            public int itemTier;
        }
        
        [Serializable]
        public class Ticket
        {
            public string id;
            public string name;
            public int index;
            public string description;
            public int itemTier;
            public int itemType;
        }
        /// <summary>
        /// updatedAt is a string here, unlike FriendData.UpdatedAt, so ordering by time needs
        /// parsing first.
        /// </summary>
        [Serializable]
        public class ObjectChatResult
        {
            public string userId;
            public string userName;
            public int unreadMessage;
            public string updatedAt;
            public int characterIndex;
            public int level;
            public Dictionary<BodyPositionEnum, string> fittings;

            /// <summary>
            /// Sets only identity and character index; unreadMessage, level, updatedAt and fittings
            /// keep their defaults.
            /// </summary>
            public ObjectChatResult(string id, string name, int charIndex)
            {
                userId = id;
                userName = name;
                characterIndex = charIndex;
            }

            /// <summary>
            /// Parameterless constructor kept for serializers, since the other constructor removes
            /// the implicit one.
            /// </summary>
            public ObjectChatResult()
            {
            }
        }
        /// <summary>
        /// port is a string, so numeric use requires parsing.
        /// </summary>
        [Serializable]
        public class DomainInfo
        {
            public string domain;
            public string port;
            public double playerPositionX;
            public double playerPositionY;
            public double playerPositionZ;
        }
        
        [Serializable]
        public class MapId
        {
            public string id;
            public string name;
            public string description;
            public float defaultPositionX;
            public float defaultPositionY;
            public float defaultPositionZ;
            public int amountOfPlayer;
        }
        [Serializable]
        public class ObjectChat
        {
            public List<ObjectChatResult> results;
        }
        /// <summary>
        /// Each of the four constructors sets a different subset of fields; a field that a
        /// constructor skips, such as isMyMessage, index, createdAt or level, keeps its default of
        /// false, 0 or null.
        /// </summary>
        [Serializable]
        public class ChatUnitResult
        { 
            public Dictionary<BodyPositionEnum, string> fittings;
            public string messageContent;
            public bool isMyMessage;
            public string userName;
            public int index;
            public int characterIndex;
            public string createdAt;
            public int level;

            public ChatUnitResult()
            {
                
            }
            public ChatUnitResult(string mess, string uName)
            {
                messageContent = mess;
                userName = uName;
            }
            
            /// <summary>
            /// charId is stored in characterIndex; no id field exists on this class.
            /// </summary>
            public ChatUnitResult(string mess, string uName, bool ismine, int charId)
            {
                messageContent = mess;
                userName = uName;
                isMyMessage = ismine;
                characterIndex = charId;
            }
            public ChatUnitResult(string mess, string uName, int charId)
            {
                messageContent = mess;
                userName = uName;
                characterIndex = charId;
            }
        }
        [Serializable]
        public class ChatUnitResultListData
        {
            public List<APIDataType.ChatUnitResult> results;
        }
        /// <summary>
        /// Nests the list one level deeper, so the payload must hold results inside listData.
        /// </summary>
        [Serializable]
        public class ChatContents
        {
            public APIDataType.ChatUnitResultListData listData;
        }

        /// <summary>
        /// configJson is plain text, and RoomGame does not parse any structure inside it.
        /// </summary>
        [Serializable]
        public class RoomGame
        {
            public string regionId;
            public string roomId;
            public string roomOwner;
            public string roomName;
            public string password;
            public int PlayerIndex;
            public int gameType;
			public string configJson;
            public int currentPlayer;
            public int maxPlayer;
            public int RoomSize;
            /// <summary>
            /// Held as an object here, while CreateRoomDto sends the requirement as the string
            /// RequiredItem.
            /// </summary>
            public RequireItemJoinRoom requireItem;
            public int shortId;
        }

        public class RequireItemJoinRoom
        {
            public string Id;
            public int Index;
            public string Name;
        }

        /// <summary>
        /// GameType is an enum field, so whether it travels as a number or as a name depends on the
        /// serializer's enum settings.
        /// </summary>
        public class CreateRoomDto
        {
            public string RegionId;
            public string RoomName;
            public GameType GameType;
            public string Password;
            public string ConfigJson;
            public int PlayerIndex;
            public int RoomSize;
            public string RequiredItem;
            public List<RewardItem> ListRewardItem;
            public int NumOfReward;
        }
		
        /// <summary>
        /// Uses auto-properties rather than fields, unlike the other config classes, so only
        /// serializers that bind properties read or write them.
        /// </summary>
        public class ConfigJsonSailingGame
        {
            public int PlayersPerTeam { get; set; }
            public int Team { get; set; }
        }

        public class ConfigJsonMathBattleGame
        {
            public int PlayersPerTeam;
            public int Team;
            public bool IsOnlyViewer;
        }

        public class ConfigJsonTypingGame
        {
            public int PlayersPerTeam;
            public int Team;
            public bool IsOnlyViewer;
            public LanguageType Language;
        }

        [Serializable]
        public class ListRoomGame
        {
            public List<RoomGame> results;
        }
        #endregion

        #region Normal Format Data API for any Request
        /// <summary>
        /// T picks the payload type, so one class serves any response whose data is a single
        /// object; DataAPIList&lt;T&gt; covers payloads whose data is an array.
        /// </summary>
        [Serializable]
        public class DataAPI<T>
        {
            public bool success;
            public string message;
            public int code;
            public T data;
        }

        public class DataAPIList<T>
        {
            public bool success;
            public string message;
            public int code;
            public List<T> data;
        }
        
        /// <summary>
        /// The only constructor requires both ids.
        /// </summary>
        [Serializable]
        public class SendGiftRequestDTO
        {
            public string friendId;
            public string giftId;
            public SendGiftRequestDTO(string friendId, string giftId)
            {
                this.friendId = friendId;
                this.giftId = giftId;
            }
        }
        
        [Serializable]
        public class ReceiveGiftResponseDTO
        {
            public string userName;
            public string displayName;
            public GiftTypeEnum giftType;
            public int amount;

            /// <summary>
            /// The arguments come in the order displayName, then userName, which is the reverse of
            /// the field order, so positional calls must pass displayName first.
            /// </summary>
            public ReceiveGiftResponseDTO(string displayName, string userName, GiftTypeEnum giftType, int amount)
            {
                this.displayName = displayName;
                this.userName = userName;
                this.giftType = giftType;
                this.amount = amount;
            }
        }

        [Serializable]
        public class GiftInfoDTO
        {
            public string userName;
            public string displayName;
            public Dictionary<BodyPositionEnum, string> fittings;
            public int indexAvatarFrame;
            public GiftTypeEnum giftType;
            public int amount;
            public int characterIndex;

            /// <summary>
            /// Same argument order as ReceiveGiftResponseDTO; fittings and indexAvatarFrame are not
            /// set by the constructor and stay null and 0.
            /// </summary>
            public GiftInfoDTO(string displayName, string userName, GiftTypeEnum giftType, int amount, int characterIndex)
            {
                this.displayName = displayName;
                this.userName = userName;
                this.giftType = giftType;
                this.amount = amount;
                this.characterIndex = characterIndex;
            }
        }

        [Serializable]
        public class GiftDTO
        {
            public string id;
            public GiftTypeEnum giftType;
            public int amount;
            public int index;
            public int requireLevel;
            public int closeness;
        }

        #endregion

        #region Equipment API

        [Serializable]
        public class EquimentItems
        {
            public string additionalProp1;
            public string additionalProp2;
            public string additionalProp3;
        }

        /// <summary>
        /// Slots are keyed by BodyPositionEnum, so each enum member maps to at most one item
        /// string.
        /// </summary>
        [Serializable]
        public class ItemLoginData
        {
            public Dictionary<BodyPositionEnum, string> equimentItems;
            public string displayName;
        }

        /// <summary>
        /// data is a bool, and metaData is an extra string beside the usual envelope fields.
        /// </summary>
        [Serializable]
        public class ItemLogin
        {
            public bool success;
            public int code;
            public string message;
            public string metaData;
            public bool data;
        }

        #endregion

        /// <summary>
        /// The values follow CompareTo's sign convention, so a comparison maps straight onto a
        /// member once its sign is taken, for example (CheckResult)Math.Sign(a.CompareTo(b)).
        /// </summary>
        [Serializable]
        public enum CheckResult
        {
            Lower = -1,
            Equal = 0,
            Greater = 1
        }

        /// <summary>
        /// The explicit numbers fix the integer stored for each gift type, so reordering or
        /// inserting members without keeping these numbers changes what stored values mean.
        /// </summary>
        [Serializable]
        public enum GiftTypeEnum
        {
            GOLD = 0, 
            SILVER = 1,
            EXP = 2,
            ITEM = 3,
        }   
}
