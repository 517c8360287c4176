/*
 * Asset listing story entries, each with one sprite of the whole story and one sprite per part.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class StoryImagesCollection : ScriptableObject
{
    public List<StoryImageData> StoryCollections;
    [Serializable]
    public class StoryImageData
    {
        public Sprite WholeStory;
        public Sprite[] EachStory;
    }
}
