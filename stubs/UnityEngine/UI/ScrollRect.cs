// Stand-in for Unity's UnityEngine.UI.ScrollRect (engine not available here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private ScrollRectEvent _onValueChanged = new ScrollRectEvent();
        private Vector2 _normalizedPosition;

        public RectTransform content { get; set; }

        public ScrollRectEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        public Vector2 normalizedPosition
        {
            get => _normalizedPosition;
            set
            {
                var clamped = new Vector2(Mathf.Clamp(value.x, 0f, 1f), Mathf.Clamp(value.y, 0f, 1f));
                if (clamped.x == _normalizedPosition.x && clamped.y == _normalizedPosition.y) return;
                // No content is moved; only the stored position changes and the event fires.
                _normalizedPosition = clamped;
                _onValueChanged.Invoke(clamped);
            }
        }

        public float horizontalNormalizedPosition
        {
            get => _normalizedPosition.x;
            set => normalizedPosition = new Vector2(value, _normalizedPosition.y);
        }

        public float verticalNormalizedPosition
        {
            get => _normalizedPosition.y;
            set => normalizedPosition = new Vector2(_normalizedPosition.x, value);
        }
    }
}
