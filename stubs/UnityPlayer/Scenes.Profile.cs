// Stand-in for the Profile scene file and its item prefabs (not available here): the panels' nesting, hidden
// buttons, the lists of stat texts, tab icons, preview slots, body parts and badge images, and the sprite lists.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        // Sprites per item type (ItemType - 1) and per index; frames unlocked up to level 71; badges per milestone.
        private const int ProfileItemTypes = 6, ProfileItemSprites = 6, ProfileTiers = 5, ProfileFrames = 11, ProfileBadges = 6;

        private static void FillProfile()
        {
            Component ui = Player.Find("UIProfile").GetComponent<UIProfile>();
            Under("UIProfile/objGold", "UIProfile/txtGold");
            ProfileList(ui, "listTxtStats", "txtLucky", "txtStrength", "txtIntelligence");
            Under("UIProfile/objSkinPanel", "UIProfile/txtLucky", "UIProfile/txtStrength", "UIProfile/txtIntelligence");
            string[] tabs = { "btnProfile", "btnAchievement", "btnActivityHistory" };
            List<Component> names = ProfileList(ui, "listTxNameTab", "txtName", "txtName", "txtName");
            List<Component> icons = ProfileList(ui, "listIconTab", "icon", "icon", "icon");
            for (int i = 0; i < tabs.Length; i++)
            {
                names[i].transform.SetParent(Player.Find("UIProfile/" + tabs[i]).transform, false);
                icons[i].transform.SetParent(Player.Find("UIProfile/" + tabs[i]).transform, false);
                Player.Find("UIProfile/" + tabs[i]).AddComponent<Image>();
            }
            List<Component> previews = ProfileList(ui, "previewItems", "previewHead", "previewUpperBody", "previewLowerBody", "previewFoot");
            foreach (Component preview in previews)
            {
                preview.transform.SetParent(Player.Find("UIProfile/objSkinPanel").transform, false);
                ProfileList(preview, "bgEffects", ProfileNames("bgEffect", ProfileTiers));
            }
            foreach (Component part in ProfileList(ui, "partChanges", "partHead", "partUpperBody", "partLowerBody", "partFoot"))
            {
                part.transform.SetParent(Player.Find("UIProfile/objCharacter").transform, false);
                part.gameObject.AddComponent<SkinnedMeshRenderer>();
                var options = new List<MaterialOption>();
                for (int i = 0; i < ProfileItemSprites; i++)
                {
                    // Unity's Material has no constructor without arguments and needs a shader or
                    // another material, but this stub makes each option's material with none.
                    options.Add(new MaterialOption { mesh = new Mesh { name = part.name + i }, materials = new List<Material> { new Material() } });
                }
                Set(part, "materialOptions", options);
            }

            Component info = Player.Find("UIProfile/profileInfo").GetComponent<ProfileInfo>();
            Under("UIProfile/profileInfo/objInventoryItem", "UIProfile/profileInfo/txtTitleItemInventory", "UIProfile/profileInfo/transItemInventory",
                "UIProfile/profileInfo/scrollbar", "UIProfile/profileInfo/btnNextItem", "UIProfile/profileInfo/btnPrevItem");
            Under("UIProfile/profileInfo/transItemInventory", "UIProfile/profileInfo/contentItemInventory");
            Inactive("UIProfile/profileInfo/btnSaveDes", "UIProfile/profileInfo/btnCancelChangeFrame");
            GameObject inventoryItem = Engine.CreatePrefab("ProfileInventoryItem", typeof(ProfileInventoryItem));
            ProfileList(inventoryItem.GetComponent<ProfileInventoryItem>(), "backgrounds", ProfileNames("background", ProfileTiers));
            Set(info, "profileInventoryItem", inventoryItem.GetComponent<ProfileInventoryItem>());
            Component popup = Player.Find("UIProfile/profileInfo/popup").GetComponent<PopupFrame>();
            GameObject frame = Engine.CreatePrefab("ProFileFrameAvatar", typeof(ProFileFrameAvatar), typeof(Button));
            Set(frame.GetComponent<ProFileFrameAvatar>(), "button", frame.GetComponent<Button>());
            Set(popup, "frame", frame.GetComponent<ProFileFrameAvatar>());
            ProfileSprites((Component)Value(popup, "imageFrames"), "imageFrames", new[] { "wing", "banner" }, ProfileFrames);

            Component achievement = Player.Find("UIProfile/profileAchievement").GetComponent<ProfileAchievement>();
            GameObject item = Engine.CreatePrefab("ProfileAchievementItem", typeof(ProfileAchievementItem), typeof(Button));
            Set(item.GetComponent<ProfileAchievementItem>(), "btnShowInfo", item.GetComponent<Button>());
            ProfileList(item.GetComponent<ProfileAchievementItem>(), "listImgAchievement", ProfileNames("badge", ProfileBadges));
            Set(achievement, "profileAchievementItem", item.GetComponent<ProfileAchievementItem>());
            Component details = Player.Find("UIProfile/profileAchievement/profileAchievementInfo").GetComponent<ProfileAchievementInfo>();
            ProfileList(details, "listImgAchievement", ProfileNames("badge", ProfileBadges));
            GameObject row = Engine.CreatePrefab("ProfileAchievementItemInfo", typeof(ProfileAchievementItemInfo));
            Component rowInfo = row.GetComponent<ProfileAchievementItemInfo>();
            ProfileList(rowInfo, "listImgAchievement", ProfileNames("badge", ProfileBadges));
            Transform reward = ((GameObject)Value(rowInfo, "objReward")).transform;
            foreach (string part in new[] { "txtGold", "txtExp", "btnClaim" })
            {
                ((Component)Value(rowInfo, part)).transform.SetParent(reward, false);
            }
            Set(details, "achievementItemInfo", rowInfo);

            // The item image lists the profile and its item prefab use: one list per item type, one sprite per index.
            var lists = new HashSet<Component> { (Component)Value(ui, "listImageItem"), (Component)Value(inventoryItem.GetComponent<ProfileInventoryItem>(), "listImg") };
            previews.ForEach(p => lists.Add((Component)Value(p, "imgItems")));
            foreach (Component images in lists)
            {
                ProfileSprites(images, "imgShopItems", ProfileNames("item", ProfileItemTypes), ProfileItemSprites);
            }
        }

        private static string[] ProfileNames(string name, int count)
        {
            var names = new string[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = name + i;
            }
            return names;
        }

        // Fills a list field with new wired children of the owner (a component of the list's type, or a plain
        // object for a list of GameObjects), one per name; works on scene objects and prefabs alike.
        private static List<Component> ProfileList(Component owner, string field, params string[] names)
        {
            Type type = Field(owner.GetType(), field).FieldType;
            Type element = type.GetGenericArguments()[0];
            var list = (IList)Activator.CreateInstance(type);
            var made = new List<Component>();
            foreach (string name in names)
            {
                var go = new GameObject(name);
                go.transform.SetParent(owner.transform, false);
                Component c = element == typeof(GameObject) ? go.transform : go.AddComponent(element);
                Engine.Wire(go);
                list.Add(element == typeof(GameObject) ? go : (object)c);
                made.Add(c);
            }
            Set(owner, field, list);
            return made;
        }

        // Fills a list of sprite lists (each element has a field "img"): one element per name, count sprites each,
        // named name + index.
        private static void ProfileSprites(Component owner, string field, string[] names, int count)
        {
            Type type = Field(owner.GetType(), field).FieldType;
            Type element = type.GetGenericArguments()[0];
            var list = (IList)Activator.CreateInstance(type);
            foreach (string name in names)
            {
                object entry = Activator.CreateInstance(element);
                var sprites = new List<Sprite>();
                for (int i = 0; i < count; i++)
                {
                    sprites.Add(new Sprite { name = name + "-" + i });
                }
                element.GetField("img").SetValue(entry, sprites);
                list.Add(entry);
            }
            Set(owner, field, list);
        }
    }
}
