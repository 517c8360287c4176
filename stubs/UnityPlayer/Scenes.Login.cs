// Stand-in for the Login scene file (not available here): the form nesting, hidden panels, map items and the
// character maker's parts and default outfit items.
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        // Clothes art per body part in the scene and prefab files: one mesh and sprite for each item index.
        private const int ClothesArt = 6;

        private static void FillLogin()
        {
            Under("Login/objLoginForm", "Login/ipfUserName", "Login/ipfPassword", "Login/btnLogin", "Login/btnQuit", "Login/btnQuickLogin", "Login/formTabInputField", "Login/continuePanel");
            Under("Login/continuePanel", "Login/userNameSaved", "Login/btnLoginOldAcc", "Login/btnLoginOtherAcc", "Login/imgHead", "Login/imgBody");
            Under("Login/objLoadingAPI", "Login/imgSliderLoadingAPI", "Login/txtSliderLoadingAPI");
            Under("Login/objLoadingSocket", "Login/imgSliderLoadingSocket", "Login/txtSliderLoadingSocket");
            Inactive("Login/objLoadingAPI", "Login/objLoadingSocket", "Login/continuePanel", "Login/loginSelectCharater", "Login/mapSelection");
            Link("Login/formTabInputField", "inputFieldUserName", "Login/ipfUserName");
            Link("Login/formTabInputField", "inputFieldPass", "Login/ipfPassword");
            Link("Login/formTabInputField", "SubmitButton", "Login/btnLogin");
            Items("Login/mapSelection", "mapItems", "Login/mapSelection/mapHolder", new[] { "map0", "map1", "map2", "mapRandom" }, (item, i) =>
            {
                Set(item, "mapId", i % 3);
                Set(item, "isRandom", i == 3);
            });
            // Part slots in ItemType order (head, upper, lower, foot); four default items of each, in the same order.
            string[] parts = { "head", "upper", "lower", "foot" };
            Items("Login/loginSelectCharater", "shopPartChanges", "Login/loginSelectCharater", parts, (part, i) => ClothesOptions(part));
            var names = new List<string>();
            foreach (string part in parts)
            {
                for (int i = 0; i < 4; i++)
                {
                    names.Add(part + i);
                }
            }
            Items("Login/loginSelectCharater", "selectItems", "Login/loginSelectCharater/content", names.ToArray(), (item, i) =>
            {
                var images = (Component)Field(item.GetType(), "imgItems").GetValue(item);
                var shopItems = new List<ImageItem>();
                for (int p = 0; p < parts.Length; p++)
                {
                    var sprites = new List<Sprite>();
                    for (int k = 0; k < ClothesArt; k++)
                    {
                        sprites.Add(new Sprite { name = parts[p] + k });
                    }
                    shopItems.Add(new ImageItem { img = sprites });
                }
                Set(images, "imgShopItems", shopItems);
            });
        }

        // A part slot's meshes and materials, one option per item index.
        private static void ClothesOptions(Component part)
        {
            var options = new List<MaterialOption>();
            for (int i = 0; i < ClothesArt; i++)
            {
                options.Add(new MaterialOption { mesh = new Mesh { name = "mesh" + i }, materials = new List<Material>() });
            }
            Set(part, "materialOptions", options);
        }
    }
}
