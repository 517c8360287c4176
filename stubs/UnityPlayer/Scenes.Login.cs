// Stand-in for the Login scene file (not available here): the form nesting, hidden panels and map items.
namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillLogin()
        {
            Under("Login/objLoginForm", "Login/ipfUserName", "Login/ipfPassword", "Login/btnLogin", "Login/btnQuit", "Login/btnQuickLogin", "Login/formTabInputField");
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
        }
    }
}
