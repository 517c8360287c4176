/*
 * Holds an Avatar reference that other code can read from this object.
 */
using UnityEngine;

public class ModelData : MonoBehaviour
{
    public Avatar ModelAvatar;
}
