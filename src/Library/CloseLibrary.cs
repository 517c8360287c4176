/*
 * Wires the close button to remove the scene named "Library" through SceneBase, clearing old
 * listeners on each enable so only one handler stays.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Library
{
    public class CloseLibrary : MonoBehaviour
    {
        [SerializeField] Button closeBtn;
        private void OnEnable()
        {
            closeBtn.onClick.RemoveAllListeners();
            closeBtn.onClick.AddListener(CloseLib);
        }
        public void CloseLib()
        {
            Singleton<SceneBase>.Instance.RemoveScene("Library");
        }
    }
}
