/*
 * Pairs a quest type with a sprite. GetSprite returns the sprite of the first pair that matches
 * the type, or null when none matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
[System.Serializable]
public class ImageForQuestItem
{
    public ETypeQuest Type;
    public Sprite spr;

    public static Sprite GetSprite(List<ImageForQuestItem> datas, ETypeQuest type)
    {
        var data = datas.Where(x => x.Type == type).FirstOrDefault();
        if (data != null)
            return data.spr;
        return null;
    }
}
