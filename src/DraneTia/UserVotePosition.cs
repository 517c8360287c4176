/*
 * Marks a voting spot with a SpotNumber set in the inspector.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DraneTia
{
    public class UserVotePosition : MonoBehaviour
    {
        public int SpotNumber;
    }

}
