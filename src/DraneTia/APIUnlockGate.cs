/*
 * Declares an empty MonoBehaviour component with no fields or behavior.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace DraneTia
{
    public class APIUnlockGate : MonoBehaviour
    {
    }
}
