// Stand-in for the load-test panel's prefab (not available here): the menu button in its open-menu bar, the stop
// button in its stop bar, and the hidden menu panel holding the bot fields, the generate and the close buttons.
namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillTestCCU(string root)
        {
            Under(root + "/openMenu", root + "/menuBtn");
            Under(root + "/stopMenu", root + "/stopBtn");
            Under(root + "/menuPanel", root + "/ipfBotName", root + "/ipfBots", root + "/generateBtn", root + "/closeBtn");
            Inactive(root + "/menuPanel");
        }
    }
}
