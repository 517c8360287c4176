// Stand-in for the game's scene and prefab files (not available here): the scenes the code loads, each with the
// root components its scene file held, the few field values a job needs, and the prefabs loaded by a path whose
// last part names no game class. Game types are looked up by name, so a missing one is logged, not a build error.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Host;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        // Managers that nothing creates (UnityMainThread, GetConfig) sit in the first scene, Login.
        private static readonly Dictionary<string, string[]> Roots = new Dictionary<string, string[]>
        {
            ["Login"] = new[] { "UnityMainThread", "GetConfig", "Login" },
            ["MainGame"] = new[] { "MainGame", "DraneTia.LobbyRoomManager", "NPCSpawn", "PlayerPositionSave", "SpawnerPlaceObject", "MapManager" },
            ["UIGlobal"] = new[] { "UIGlobal" },
            ["RoomUI"] = new[] { "RoomUI" },
            ["Ranking"] = new[] { "Ranking.PopupRanking", "RankingInScenePopup" },
            ["Library"] = new[] { "Library.BookCategory", "Library.LibraryControl", "Library.ReadBookUI" },
            ["TypingGame"] = new[] { "TypingGame" },
            ["MathBattleGame"] = new[] { "MathBattleGame" },
            ["SailingGame"] = new[] { "SailingGame" },
            ["Quest"] = new[] { "DailyQuest", "Quest" },
            ["Profile"] = new[] { "UIProfile" },
            ["Friend"] = new[] { "UIFriend", "AddFriend.AddFriendMainHandle", "AddFriend.FriendInfor", "AddFriend.Friend3DView" },
            ["Chat"] = new[] { "UIChat", "Chat.ChatHandle" },
            ["Setting"] = new[] { "Setting" },
            ["Inventory"] = new[] { "UIInventory", "Inventory.InventoryHandle" },
            ["Shop"] = new[] { "Shop.UIShop" },
            ["SendGift"] = new[] { "SendGiftManager" },
            ["ReceiveGift"] = new[] { "ReceiveGiftPopupManager" },
        };

        // Components the scene and prefab files always put beside a game component (as [RequireComponent] would).
        private static readonly Dictionary<string, Type[]> Beside = new Dictionary<string, Type[]>
        {
            ["ButtonKeyCode"] = new[] { typeof(UnityEngine.UI.Button) },
            ["vThirdPersonCamera"] = new[] { typeof(Camera) },
            ["PartChange"] = new[] { typeof(SkinnedMeshRenderer) },
        };

        internal static void Register()
        {
            Engine.SceneNames = new List<string>(Roots.Keys);
            Engine.SceneBuilder = Build;
            Engine.ResourceProvider = Provide;
            foreach (KeyValuePair<string, Type[]> entry in Beside)
            {
                Type type = Engine.FindGameType(entry.Key) ?? Type.GetType(entry.Key + ", Packages");
                if (type != null)
                {
                    Engine.RequiredComponents[type] = entry.Value;
                }
            }
        }

        private static void Build(string scene)
        {
            var roots = new List<GameObject>();
            var missing = new List<string>();
            foreach (string typeName in Roots[scene])
            {
                Type type = Engine.FindGameType(typeName);
                if (type == null)
                {
                    missing.Add(typeName);
                    continue;
                }
                var go = new GameObject(type.Name);
                go.AddComponent(type);
                roots.Add(go);
            }
            if (missing.Count > 0)
            {
                Debug.LogWarning("Scene " + scene + ": game types not found: " + string.Join(", ", missing));
            }
            roots.ForEach(Engine.Wire);
            // Each scene's field values sit in Scenes.<scene>.cs as a method Fill<scene>; a job that needs more in a
            // scene adds a method Fill<scene>_<job> beside it.
            foreach (MethodInfo values in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (values.Name != "Fill" + scene && !values.Name.StartsWith("Fill" + scene + "_"))
                {
                    continue;
                }
                try
                {
                    values.Invoke(null, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogWarning("Scene " + scene + ": field values not set by " + values.Name + ": " + e.InnerException?.Message);
                }
            }
        }

        // A component added with the player's add gets the field values its scene or prefab file held from a method
        // Fill<Type>(root path) in Scenes.<Type>.cs, run before it wakes.
        internal static void FillAdded(Type type, string root)
        {
            MethodInfo values = typeof(Scenes).GetMethod("Fill" + type.Name, BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
            try
            {
                values?.Invoke(null, new object[] { root });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogWarning(type.Name + ": field values not set by " + values.Name + ": " + e.InnerException?.Message);
            }
        }

        // Prefabs whose content the plain rule (a prefab carrying the class the path or the call names) misses.
        private static UnityEngine.Object Provide(string path, Type type)
        {
            switch (path)
            {
                case "Sounds/SoundManager":
                    return Engine.CreatePrefab("SoundManager", Engine.FindGameType("SoundManager"), typeof(AudioSource), typeof(AudioSource));
                case "WorldPlayer":
                    return WorldPlayerPrefab();
                case "Loading":
                    return Engine.CreatePrefab("Loading", typeof(CanvasGroup));
                case "ShowDisconnect":
                    GameObject root = Engine.CreatePrefab("ShowDisconnect");
                    Engine.CreatePrefab("txtStatus", typeof(TextMeshProUGUI)).transform.SetParent(root.transform, false);
                    return root;
                default:
                    return null;
            }
        }

        // Moves objects under a parent, as the scene file nests them.
        private static void Under(string parentPath, params string[] paths)
        {
            Transform parent = Player.Find(parentPath).transform;
            foreach (string path in paths)
            {
                Player.Find(path).transform.SetParent(parent, false);
            }
        }

        private static void Inactive(params string[] paths)
        {
            foreach (string path in paths)
            {
                Player.Find(path).SetActive(false);
            }
        }

        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, AnyInstance | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }

        private static object Value(Component owner, string field) => Field(owner.GetType(), field).GetValue(owner);

        // The component at the path that has the field.
        private static Component Owner(string path, string field)
        {
            foreach (Component c in Player.Find(path).GetComponents<Component>())
            {
                if (Field(c.GetType(), field) != null)
                {
                    return c;
                }
            }
            throw new ArgumentException("no field " + field + " at " + path);
        }

        private static void Set(Component owner, string field, object value)
        {
            FieldInfo f = Field(owner.GetType(), field) ?? throw new ArgumentException("no field " + field + " on " + owner.GetType().Name);
            object old = f.GetValue(owner);
            f.SetValue(owner, value);
            GameObject made = old as GameObject ?? (old as Component)?.gameObject;
            if (made != null && made.name == field && made.transform.parent == owner.transform && !ReferenceEquals(old, value))
            {
                UnityEngine.Object.DestroyImmediate(made);
            }
        }

        // Points the field at the object (or its component of the field's type) at the target path, in place of
        // the child that wiring made for it.
        private static void Link(string path, string field, string targetPath)
        {
            Component owner = Owner(path, field);
            GameObject target = Player.Find(targetPath);
            Type type = Field(owner.GetType(), field).FieldType;
            Set(owner, field, type == typeof(GameObject) ? target : (object)target.GetComponent(type));
        }

        // Fills a list or array field with new wired children of the holder, one per name.
        private static void Items(string path, string field, string holderPath, string[] names, Action<Component, int> init)
        {
            Component owner = Owner(path, field);
            Type type = Field(owner.GetType(), field).FieldType;
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            Transform holder = Player.Find(holderPath).transform;
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            for (int i = 0; i < names.Length; i++)
            {
                var go = new GameObject(names[i]);
                go.transform.SetParent(holder, false);
                Component item = go.AddComponent(element);
                Engine.Wire(go);
                init?.Invoke(item, i);
                list.Add(item);
            }
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                Set(owner, field, array);
            }
            else
            {
                Set(owner, field, list);
            }
        }

        // Fills a list field up to count values: sprites, or child objects carrying the element component
        // after the components it needs (made as the owner is made: in its scene, or as part of its prefab).
        private static void FillList(Component owner, string field, int count, params Type[] needs)
        {
            FieldInfo f = Field(owner.GetType(), field);
            var list = (IList)f.GetValue(owner);
            Type element = f.FieldType.GetGenericArguments()[0];
            bool asset = !owner.gameObject.scene.IsValid();
            for (int i = list.Count; i < count; i++)
            {
                string name = field + i;
                if (element == typeof(Sprite))
                {
                    list.Add(new Sprite { name = name });
                    continue;
                }
                var types = new List<Type>(needs);
                if (element != typeof(GameObject) && element != typeof(Transform))
                {
                    types.Add(element);
                }
                GameObject go = asset ? Engine.CreatePrefab(name, types.ToArray()) : new GameObject(name);
                go.transform.SetParent(owner.transform, false);
                if (!asset)
                {
                    types.ForEach(t => go.AddComponent(t));
                    Engine.Wire(go);
                }
                list.Add(element == typeof(GameObject) ? go : element == typeof(Transform) ? go.transform : (object)go.GetComponent(element));
            }
        }
    }
}
