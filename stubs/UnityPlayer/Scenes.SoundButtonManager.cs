// Stand-in for the sound buttons' prefab (not available here): the background-music and effects buttons, each calling
// its action and holding its check mark (a tick), and the sound control of their scene unless one is there already.
using DraneTia;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Host;
using UnityEngine.UI;
using TMPro;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillSoundButtonManager(string root)
        {
            if (Object.FindObjectOfType<SoundControl>() == null)
            {
                Engine.Wire(new GameObject("SoundControl").AddComponent<SoundControl>().gameObject);
            }
            var manager = Player.Find(root).GetComponent<SoundButtonManager>();
            foreach ((string button, string mark, UnityAction action) in new (string, string, UnityAction)[]
            {
                ("btnBGSound", "CheckMarkBGSound", manager.BGSoundButtonAction),
                ("btnEffectSound", "CheckMarkEffectSound", manager.EffectSoundButtonAction)
            })
            {
                var go = new GameObject(button);
                go.transform.SetParent(manager.transform, false);
                go.AddComponent<Button>().onClick.AddListener(action);
                Under(root + "/" + button, root + "/" + mark);
                Player.Find(root + "/" + button + "/" + mark).AddComponent<TextMeshProUGUI>().text = "✓";
            }
        }
    }
}
