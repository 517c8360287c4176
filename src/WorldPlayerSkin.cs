/*
 * Marker component with no members; it gives a type to the skin prefabs loaded from Resources.
 */
using UnityEngine;

public class WorldPlayerSkin : MonoBehaviour
{
}
