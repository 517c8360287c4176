/*
 * Asset holding one area's name, target world position and avatar sprite.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "AreaInMapItem", menuName = "Item/Area", order = 3)]
public class AreaInMapInfo : ScriptableObject
{
    public string nameArea;
    public Vector3 posInMap;
    public Sprite imgAvatar;
}
