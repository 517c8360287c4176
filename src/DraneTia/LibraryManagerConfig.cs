/*
 * Editor-created asset holding one setting, the number of players in a library room.
 */
using UnityEngine;

namespace DraneTia
{
    [CreateAssetMenu]
    public class LibraryManagerConfig : ScriptableObject
    {
        #region Room Config
        [Header("Room Config")]
        public int PlayerPlayingNumber;
        #endregion
    }
}
