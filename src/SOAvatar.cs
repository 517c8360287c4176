/*
 * Maps player levels to wing and banner sprites through a list of inclusive level ranges stored in
 * a ScriptableObject asset.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InfoAvatar
{
    public int LevelStart;
    public int LevelEnd;
    public Sprite Wing;
    public Sprite Banner;
}

[CreateAssetMenu(fileName = "SOAvatar", menuName = "Item/Avatar")]
public class SOAvatar : ScriptableObject
{
    [SerializeField] private List<InfoAvatar> _avatars;

    public InfoAvatar Get(int level)
    {
        foreach (var avatar in _avatars)
        {
            // Ranges are inclusive at both ends and the first match wins; for example, with 1–10
            // then 10–20, level 10 returns the first entry, and an uncovered level returns null.
            if (level >= avatar.LevelStart && level <= avatar.LevelEnd) return avatar;
        }

        return null;
    }
}
