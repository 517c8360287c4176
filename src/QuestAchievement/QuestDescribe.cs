/*
 * Shows a text tooltip when the static EventManager delegates are invoked, and keeps it pinned to
 * the Transform passed in with the message. Subscribing in Awake rather than in OnEnable keeps the
 * handlers attached while the object is inactive, and Show relies on this to activate it again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace QuestAchievement
{
    public class QuestDescribe : MonoBehaviour
    {
        [SerializeField] private TMP_Text txtDescribe;

        private Transform _allow;
        private void Awake()
        {
            EventManager.OnHideDescribe += Hide;
            EventManager.OnShowDescribe += Show;
        }

        private void OnDestroy()
        {
            EventManager.OnHideDescribe -= Hide;
            EventManager.OnShowDescribe -= Show;
        }

        void Show(string msg , Transform pos)
        {
            gameObject.SetActive(true); 
            txtDescribe.text = msg;
            transform.position = pos.position;
            
            _allow = pos;
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }

        void Hide()
        {
            _allow = null;
            gameObject.SetActive(false);
        }
        
        private void Update()
        {
            // Followed every frame so the tooltip tracks a moving target, until Hide clears the
            // reference.
            if (_allow != null)
            {
                transform.position = _allow.position;
            }
        }
    }
}
