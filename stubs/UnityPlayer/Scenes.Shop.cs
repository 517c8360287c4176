// Stand-in for the Shop scene file and the parts it shares with the Inventory scene (files not available here):
// type tabs and category tabs over one item list, a row prefab, the info panel, the try-on model with its total
// stats, and the item art list.
using System;
using System.Collections;
using System.Collections.Generic;
using Brirovel.Common.Enum;
using Common;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static readonly string[] TypeTabs = { "tabClothes", "tabCharacter", "tabBalloon", "tabOther" };
        private static readonly string[] CategoryTabs = { "catAll", "catHead", "catUpperBody", "catLowerBody", "catFoot" };
        private static readonly string[] BodyParts = { "head", "upperBody", "lowerBody", "foot" };
        private static readonly string[] Tiers = { "tier0", "tier1", "tier2", "tier3", "tier4" };
        private static readonly string[] StatNames = { "lucky", "strength", "intelligence" };

        private static void FillShop()
        {
            ListImage art = ItemArt();
            Under("UIShop/objInfoItem", "UIShop/shopItemInfo");
            Under("UIShop/objStatus", "UIShop/txtStatus");
            Inactive("UIShop/shopPopup");
            IList parts = TryOnModel("UIShop", art);
            Component row = ItemPrefab("ShopItem", "Shop.ShopItem", art);
            Tabs("UIShop", category =>
            {
                Set(category, "shopItem", row);
                Set(category, "shopPartChanges", parts);
            });
            ItemInfoPanel(Owner("UIShop/shopItemInfo", "sourceReceives"), art);
        }

        // The item list under the item panel, the model (a part per body position, a preview per item type) and its
        // total stats; gives the parts.
        private static IList TryOnModel(string root, ListImage art)
        {
            Holder(root + "/objItemPanel", "content");
            Holder(root, "character");
            Holder(root, "preview");
            IList parts = Parts(Owner(root, "partChanges"), "partChanges", BodyParts);
            for (int p = 0; p < parts.Count; p++)
            {
                var part = (Component)parts[p];
                part.transform.SetParent(Player.Find(root + "/character").transform, false);
                PartMeshes(part, BodyParts[p]);
            }
            Items(root, "previewItems", root + "/preview", new[] { "previewHead", "previewUpperBody", "previewLowerBody", "previewFoot" }, (preview, i) =>
            {
                Set(preview, "imgItems", art);
                Parts(preview, "bgEffects", Tiers);
            });
            Stats(Child(Owner(root, "statsItems"), "statsItems"));
            return parts;
        }

        // A body part of a model: a skinned mesh with a default mesh and a mesh per item index.
        private static void PartMeshes(Component part, string name)
        {
            part.gameObject.AddComponent<SkinnedMeshRenderer>();
            var options = new List<MaterialOption>();
            for (int i = 0; i < 6; i++)
            {
                options.Add(new MaterialOption { mesh = new Mesh { name = name + " " + i }, materials = new List<Material>() });
            }
            Set(part, "materialOptions", options);
            Set(part, "materialDefault", new MaterialOption { mesh = new Mesh { name = name + " default" }, materials = new List<Material>() });
        }

        // The category tabs (all, head, upper body, lower body, foot) over the one item list, and the type tabs
        // (clothes, character, balloon, other): each type tab a button that the list of all tab buttons names by its
        // index; the clothes tab holds the category tabs, the others the first one.
        private static void Tabs(string root, Action<Component> category)
        {
            Items(root, "categories", root + "/objCategory", CategoryTabs, (tab, i) =>
            {
                tab.gameObject.AddComponent<Button>();
                Set(tab, "itemType", i == 0 ? ItemType.NONE : (ItemType)(i + 1));
                category(tab);
            });
            var categories = (IList)Value(Owner(root, "categories"), "categories");
            foreach (string tab in CategoryTabs)
            {
                Link(root + "/objCategory/" + tab, "content", root + "/objItemPanel/content");
            }
            var buttons = new List<Button>();
            Items(root, "categoryTypes", root, TypeTabs, (tab, i) =>
            {
                buttons.Add(tab.gameObject.AddComponent<Button>());
                Set(tab, "categoryType", (CategoryType)i);
                Set(tab, "index", i);
            });
            var tabs = (IList)Value(Owner(root, "categoryTypes"), "categoryTypes");
            for (int i = 0; i < tabs.Count; i++)
            {
                var tab = (Component)tabs[i];
                Set(tab, "buttons", buttons);
                Set(tab, "categories", Typed(Field(tab.GetType(), "categories").FieldType, i == 0 ? categories : new[] { categories[0] }));
            }
        }

        // The info panel's level, sources of an item, per-tier parts and tier colours, its stats and the item art.
        private static void ItemInfoPanel(Component info, ListImage art)
        {
            Set(info, "imgItems", art);
            Nest(info, "objLevel", "txtLevel");
            foreach (object source in Parts(info, "sourceReceives", "sourceShop", "sourceQuest"))
            {
                Parts((Component)source, "imgs", "imgShop", "imgQuest");
            }
            foreach (string field in new[] { "bgTitles", "wingRigths", "wingLefts", "status", "backgrounds" })
            {
                Parts(info, field, Tiers);
            }
            Stats((Component)Value(info, "statsItem"));
            ((ColorName)Value(info, "color")).colors = new List<Color> { Color.white, Color.white, Color.white, Color.white, Color.white };
        }

        // A list row prefab of the item class: an icon per item type, a background per tier, the item art.
        private static Component ItemPrefab(string name, string typeName, ListImage art)
        {
            Type type = Engine.FindGameType(typeName);
            Component item = Engine.CreatePrefab(name, type).GetComponent(type);
            Parts(item, "icons", "icon0", "icon1", "icon2", "icon3", "icon4", "icon5");
            Parts(item, "backGrounds", Tiers);
            Set(item, "imgItems", art);
            return item;
        }

        // A stats panel: a value, a difference and up/down icons per stat (lucky, strength, intelligence).
        private static void Stats(Component stats)
        {
            Parts(stats, "listTxtStats", StatNames);
            Parts(stats, "listTxtStatsCompare", Array.ConvertAll(StatNames, s => s + "Compare"));
            Parts(stats, "listIconUp", Array.ConvertAll(StatNames, s => s + "Up"));
            Parts(stats, "listIconDown", Array.ConvertAll(StatNames, s => s + "Down"));
        }

        // The item art asset: per item type (ItemType - 1) a sprite per item index and an icon per tier.
        private static ListImage ItemArt()
        {
            var art = Engine.CreatePrefab("ListImage", typeof(ListImage)).GetComponent<ListImage>();
            var items = new List<ImageItem>();
            var icons = new List<IconTiers>();
            for (int t = 0; t < 6; t++)
            {
                items.Add(new ImageItem { img = new List<Sprite>(Sprites("item" + t + "_", 6)) });
                icons.Add(new IconTiers { iconTiers = new List<Sprite>(Sprites("icon" + t + "_", Tiers.Length)) });
            }
            Set(art, "imgShopItems", items);
            Set(art, "imgIconClothesTypes", icons);
            return art;
        }

        private static void Holder(string parentPath, string name)
        {
            new GameObject(name).transform.SetParent(Player.Find(parentPath).transform, false);
        }

        // Moves the objects of the owner's fields under the object of its first field, as the prefab nests them.
        private static void Nest(Component owner, string parentField, params string[] fields)
        {
            foreach (string field in fields)
            {
                TransformOf(owner, field).SetParent(TransformOf(owner, parentField), false);
            }
        }

        private static Transform TransformOf(Component owner, string field)
        {
            object value = Value(owner, field);
            return value is GameObject go ? go.transform : ((Component)value).transform;
        }

        // Fills a list field with new children of the owner, one per name: plain objects or wired ones with the
        // list's component.
        private static IList Parts(Component owner, string field, params string[] names)
        {
            Type type = Field(owner.GetType(), field).FieldType;
            Type element = type.GetGenericArguments()[0];
            var values = new List<object>();
            foreach (string name in names)
            {
                var go = new GameObject(name);
                go.transform.SetParent(owner.transform, false);
                if (element == typeof(GameObject))
                {
                    values.Add(go);
                    continue;
                }
                values.Add(go.AddComponent(element));
                Engine.Wire(go);
            }
            IList list = Typed(type, values);
            Set(owner, field, list);
            return list;
        }

        // A new wired child for a component field that wiring pointed at a like component elsewhere in the scene.
        private static Component Child(Component owner, string field)
        {
            var go = new GameObject(field);
            go.transform.SetParent(owner.transform, false);
            Component part = go.AddComponent(Field(owner.GetType(), field).FieldType);
            Engine.Wire(go);
            Set(owner, field, part);
            return part;
        }

        private static IList Typed(Type listType, IEnumerable values)
        {
            var list = (IList)Activator.CreateInstance(listType);
            foreach (object v in values)
            {
                list.Add(v);
            }
            return list;
        }
    }
}
