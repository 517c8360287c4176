/*
 * Text panel that shows a message for three seconds and then hides itself. Instance loads and
 * instantiates the prefab from Resources on first use, or again after the old one is destroyed.
 * Each new message restarts the hide timer, so the latest text stays up for the full time.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace Brirovel.Room
{
    public class InviteResponseNotification : MonoBehaviour
    {
        private const float SHOW_TIME = 3f;

        private static InviteResponseNotification _instance;

        [SerializeField] private TMP_Text txtResponse;

        private Coroutine _hideCoroutine;

        public static InviteResponseNotification Instance
        {
            get
            {
                if (_instance == null)
                {
                    // A Resources asset with this name must exist; otherwise Load returns null and
                    // Instantiate throws.
                    _instance = Instantiate(Resources.Load<InviteResponseNotification>("InviteResponseNotification"));
                }
                return _instance;
            }
        }

        private void Awake()
        {
            _instance = this;
        }

        public void SetTextResponseInvite(string text)
        {
            // Activation has to come first, because StartCoroutine fails on an inactive object.
            gameObject.SetActive(true);
            txtResponse.text = text;
            if (_hideCoroutine != null)
            {
                StopCoroutine(_hideCoroutine);
            }
            _hideCoroutine = StartCoroutine(HideAfterShowTime());
        }

        private IEnumerator HideAfterShowTime()
        {
            yield return new WaitForSeconds(SHOW_TIME);
            gameObject.SetActive(false);
        }
    }
}
