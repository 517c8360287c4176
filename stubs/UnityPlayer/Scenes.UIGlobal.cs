// Stand-in for the UIGlobal scene file (not available here): the HUD under the part hidden while a shop is open, the
// minimap closed, its map pictures, areas and NPC list (the NPC entries are the assets the MainGame NPCs fill).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Host;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        /// <summary>
        /// Builds the UIGlobal HUD by moving found objects under nonCurrency and the minimap,
        /// hiding the minimap's closed-state parts, then filling the minimap's fields by
        /// reflection: three map prefabs with fixed camera bounds of -60 to 60, two named areas per
        /// map, and the item templates of the area and NPC lists. The NPC list takes six assets
        /// read from NPCSpawn's fields, so an object at the path NPCSpawn must already exist.
        /// </summary>
        private static readonly string[] MiniMapNames = { "CityMapNew", "CountryMap", "IslandMap" };

        private static void FillUIGlobal()
        {
            Under("UIGlobal/nonCurrency", "UIGlobal/userInfo", "UIGlobal/btnMenu", "UIGlobal/btnMiniMap", "UIGlobal/btnProfile", "UIGlobal/btnShop",
                "UIGlobal/btnQuest", "UIGlobal/btnInventory", "UIGlobal/btnSetting", "UIGlobal/btnChat", "UIGlobal/btnFriend", "UIGlobal/btnEmail",
                "UIGlobal/miniMap");
            Under("UIGlobal/miniMap/miniMapZoomed", "UIGlobal/miniMap/areaInMap", "UIGlobal/miniMap/slider", "UIGlobal/miniMap/minimapMax");
            Inactive("UIGlobal/miniMap/exitButton", "UIGlobal/miniMap/bgMinimap", "UIGlobal/miniMap/miniMapZoomed", "UIGlobal/miniMap/areaInMap/lstArea");

            Component miniMap = Owner("UIGlobal/miniMap", "lstMapOb");
            Set(miniMap, "lstMapOb", MiniMapNames.Select(name => Engine.CreatePrefab(name)).ToList());
            Set(miniMap, "lstPosCamMin", MiniMapNames.Select(_ => new Vector2(-60f, -60f)).ToList());
            Set(miniMap, "lstPosCamMax", MiniMapNames.Select(_ => new Vector2(60f, 60f)).ToList());
            Type areaInfo = Field(miniMap.GetType(), "lstAreaInfo").FieldType.GetGenericArguments()[0];
            var areas = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(areaInfo));
            foreach (string map in MiniMapNames)
            {
                ScriptableObject main = ScriptableObject.CreateInstance(areaInfo);
                main.name = map;
                FieldInfo list = areaInfo.GetField("LstAreaMapInfo");
                Type item = list.FieldType.GetGenericArguments()[0];
                var items = (IList)Activator.CreateInstance(list.FieldType);
                foreach ((string name, Vector3 pos) in new[] { ("Quảng trường", new Vector3(0f, 0.5f, 6f)), ("Bến thuyền", new Vector3(10f, 0.5f, -8f)) })
                {
                    ScriptableObject area = ScriptableObject.CreateInstance(item);
                    item.GetField("nameArea").SetValue(area, name);
                    item.GetField("posInMap").SetValue(area, pos);
                    items.Add(area);
                }
                list.SetValue(main, items);
                areas.Add(main);
            }
            Set(miniMap, "lstAreaInfo", areas);

            ListTemplate("UIGlobal/miniMap/areaInMap", "areaInMapUi", "txtNameArea");
            ListTemplate("UIGlobal/miniMap/npcInMap", "npcInMapUI", "txtNameNpc");
            Component npcSpawn = Owner("NPCSpawn", "soLibrary");
            Component npcInMap = Owner("UIGlobal/miniMap/npcInMap", "lstNpcInfo");
            var npcs = (IList)Activator.CreateInstance(Field(npcInMap.GetType(), "lstNpcInfo").FieldType);
            foreach (string so in new[] { "soTypingOnline", "soTypingOffline", "soRankTyping", "soLibrary", "soSailingGame", "soMathBattle" })
            {
                npcs.Add(Field(npcSpawn.GetType(), so).GetValue(npcSpawn));
            }
            Set(npcInMap, "lstNpcInfo", npcs);
        }

        // The list's item template is a prefab (each item a button labelled with its name), and its two looks (closed or
        // open, unselected or selected) are pictures.
        private static void ListTemplate(string path, string field, string label)
        {
            Component owner = Owner(path, field);
            Type type = Field(owner.GetType(), field).FieldType;
            GameObject prefab = Engine.CreatePrefab(field, type);
            Component item = prefab.GetComponent(type);
            ((Component)Field(type, label).GetValue(item)).transform.SetParent(((Component)Field(type, "btnItem").GetValue(item)).transform, false);
            Set(owner, field, item);
            foreach (string sprites in new[] { "lstImgBg", "lstImgTitle", "lstImgBgItem", "lstImgTitleItem" })
            {
                Set(owner, sprites, new List<Sprite> { new Sprite(), new Sprite() });
            }
        }
    }
}
