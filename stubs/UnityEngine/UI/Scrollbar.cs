// Stand-in for Unity's UnityEngine.UI.Scrollbar (engine not available here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        private ScrollEvent _onValueChanged = new ScrollEvent();
        private float _value;
        private float _size = 0.2f;

        public ScrollEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        public float value
        {
            get => _value;
            set
            {
                float clamped = Mathf.Clamp(value, 0f, 1f);
                if (_value == clamped) return;
                _value = clamped;
                _onValueChanged.Invoke(clamped);
            }
        }

        public float size
        {
            get => _size;
            set => _size = Mathf.Clamp(value, 0f, 1f);
        }
    }
}
