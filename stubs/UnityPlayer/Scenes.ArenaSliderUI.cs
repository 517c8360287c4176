// Stand-in for the arena story board's prefab (not available here): its story collection asset with two stories of
// three pictures each, and two title pictures.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillArenaSliderUI(string root)
        {
            Component board = Owner(root, "StoryCollection");
            var stories = (StoryImagesCollection)Field(board.GetType(), "StoryCollection").GetValue(board);
            stories.StoryCollections = Enumerable.Range(0, 2).Select(s => new StoryImagesCollection.StoryImageData
            {
                WholeStory = new Sprite { name = "story" + s },
                EachStory = Enumerable.Range(0, 3).Select(p => new Sprite { name = "story" + s + "_" + p }).ToArray()
            }).ToList();
            Set(board, "ImagesTitle", new List<Sprite> { new Sprite { name = "title0" }, new Sprite { name = "title1" } });
        }
    }
}
