/*
 * Declares an empty component in the Library namespace.
 */
using UnityEngine;

namespace Library
{
    public class TouchLibraryNPC : MonoBehaviour
    {
    }
}
