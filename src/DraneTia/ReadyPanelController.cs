/*
 * Keeps the ready button disabled from Start until IsReadyandActive enables it, and the static
 * Instance points at the last awakened panel. If IsReadyandActive is called before Start runs,
 * Start disables the button again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraneTia
{
    public class ReadyPanelController : MonoBehaviour
    {

        public static ReadyPanelController Instance;

        [SerializeField] private Button ReadyButton;

        private void Awake() {
            Instance = this;
        }

        private void Start() {
            ReadyButton.interactable = false;
        }

        public void IsReadyandActive()
        {
            ReadyButton.interactable = true;  
        }
    }
}
