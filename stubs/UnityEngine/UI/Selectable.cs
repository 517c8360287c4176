// Stand-in for Unity's UnityEngine.UI.Selectable (engine not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        private bool _interactable = true;
        private Image _image;

        // Blocks user clicks only; the host checks it (or IsInteractable) before clicking.
        public bool interactable
        {
            get => _interactable;
            set => _interactable = value;
        }

        public Image image
        {
            get => _image != null ? _image : GetComponent<Image>();
            set => _image = value;
        }

        public virtual bool IsInteractable()
        {
            if (!_interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group == null || !group.enabled) continue;
                if (!group.interactable) return false;
                if (group.ignoreParentGroups) break;
            }
            return true;
        }

        public virtual void Select()
        {
            // Without an EventSystem, this stub calls OnSelect(null) directly, while Unity's
            // Select does nothing in that case.
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
            else
                OnSelect(null);
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
        }
    }
}
