// Stand-in for the Quest scene file (not available here): the two tabs' panels, the sprite lists the rows pick by
// index, the page prefabs of five quest or achievement rows, the milestone gift buttons and the NPC map assets.
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillQuest()
        {
            Under("DailyQuest/achieObj", "DailyQuest/sliderGift");
            Component quest = Owner("DailyQuest", "scrollQuest");
            Set(quest, "sprBgs", new List<Sprite>(Sprites("bg", 5)));
            Set(quest, "dailySprIcons", Sprites("daily", 5));
            Set(quest, "achieSprIcons", Sprites("achie", 4));
            foreach (string scroll in new[] { "scrollQuest", "scrollAchivement" })
            {
                object view = Field(quest.GetType(), scroll).GetValue(quest);
                ((Component)Field(view.GetType(), "scroller").GetValue(view)).gameObject.name = scroll;
                Field(view.GetType(), "cellViewPrefab").SetValue(view, QuestPage(scroll == "scrollQuest" ? "QuestItem" : "AchievementItem"));
            }

            Component slider = Owner("DailyQuest/sliderGift", "btn_Gifts");
            var limits = new List<TMP_Text>();
            for (int i = 0; i < 4; i++)
            {
                var go = new GameObject("txtLimitGift" + i);
                go.transform.SetParent(slider.transform, false);
                limits.Add(go.AddComponent<TextMeshProUGUI>());
            }
            Set(slider, "txtLimitGifts", limits);
            Items("DailyQuest/sliderGift", "btn_Gifts", "DailyQuest/sliderGift", new[] { "btnGift0", "btnGift1", "btnGift2", "btnGift3" }, null);
        }

        // A page of the scroll view: a GroupQuestItem holding five rows of the given type.
        private static Component QuestPage(string rowType)
        {
            Type groupType = Engine.FindGameType("GroupQuestItem");
            GameObject page = Engine.CreatePrefab(groupType.Name, groupType);
            Type type = Engine.FindGameType(rowType);
            var rows = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(Engine.FindGameType("BaseQuestItem")));
            for (int i = 0; i < 5; i++)
            {
                GameObject go = Engine.CreatePrefab((rowType == "QuestItem" ? "quest" : "achievement") + i, type);
                go.transform.SetParent(page.transform, false);
                Component row = go.GetComponent(type);
                Component bar = (Component)Field(type, "imgSliderTarget").GetValue(row);
                Field(bar.GetType(), "hasText").SetValue(bar, true);
                ((Component)Field(type, "txtBtn").GetValue(row)).transform.SetParent(((Component)Field(type, "btnClaim").GetValue(row)).transform, false);
                if (rowType == "AchievementItem")
                {
                    Field(type, "sprBg").SetValue(row, Sprites("bg", 5));
                    Field(type, "sprIcon").SetValue(row, Sprites("icon", 4));
                    Component stars = (Component)Field(type, "starDisplay").GetValue(row);
                    Field(stars.GetType(), "onStarImages").SetValue(stars, Stars(stars, "starOn"));
                    Field(stars.GetType(), "offStarImages").SetValue(stars, Stars(stars, "starOff"));
                }
                else
                {
                    // The map assets that NPCSpawn fills with each NPC's id and position (shared assets in the project).
                    Component spawn = (Component)UnityEngine.Object.FindObjectOfType(Engine.FindGameType("NPCSpawn"));
                    if (spawn != null)
                    {
                        Field(type, "soNpcLibrary").SetValue(row, Field(spawn.GetType(), "soLibrary").GetValue(spawn));
                        Field(type, "soNpcMathBattle").SetValue(row, Field(spawn.GetType(), "soMathBattle").GetValue(spawn));
                        Field(type, "soNpcTypingOnline").SetValue(row, Field(spawn.GetType(), "soTypingOnline").GetValue(spawn));
                    }
                }
                rows.Add(row);
            }
            Field(groupType, "items").SetValue(page.GetComponent(groupType), rows);
            return page.GetComponent(groupType);
        }

        private static Image[] Stars(Component holder, string name)
        {
            var images = new Image[5];
            for (int i = 0; i < images.Length; i++)
            {
                images[i] = Engine.CreatePrefab(name + i, typeof(Image)).GetComponent<Image>();
                images[i].transform.SetParent(holder.transform, false);
            }
            return images;
        }

        private static Sprite[] Sprites(string name, int count)
        {
            var sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                // Each sprite here is built with new and holds only its indexed name, such as
                // "bg0" to "bg4" for a count of 5. Unity's own Sprite has no public constructor,
                // so a real one would come from Sprite.Create or an imported asset.
                sprites[i] = new Sprite { name = name + i };
            }
            return sprites;
        }
    }
}
