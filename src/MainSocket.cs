/*
 * Singleton that holds a protobuf-serializable player record with a name, an index and a level,
 * tagged as fields 1 to 3.
 */
using ProtoBuf;
using UnityEngine;

public class MainSocket : Singleton<MainSocket>
{

    [ProtoContract]
    public class MainPlayer
    {
        [ProtoMember(1)]
        public string PlayerName;
        [ProtoMember(2)]
        public int PlayerIndex;
        [ProtoMember(3)]
        public int Level;

        /// <summary>
        /// The parameterless constructor lets the serializer create an instance before it fills in
        /// the fields.
        /// </summary>
        public MainPlayer()
        {

        }

        public MainPlayer(string playerName, int playerIndex, int level)
        {
            this.PlayerName = playerName;
            this.PlayerIndex = playerIndex;
            this.Level = level;
        }
    }
}
