// Stand-in for Unity's UnityEngine.UI.Slider (engine not available here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private SliderEvent _onValueChanged = new SliderEvent();
        private float _minValue;
        private float _maxValue = 1f;
        private float _value;

        public SliderEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        public float minValue
        {
            get => _minValue;
            set { _minValue = value; Set(_value); }
        }

        public float maxValue
        {
            get => _maxValue;
            set { _maxValue = value; Set(_value); }
        }

        public float value
        {
            get => _value;
            set => Set(value);
        }

        private void Set(float input)
        {
            float clamped = Mathf.Clamp(input, _minValue, _maxValue);
            if (_value == clamped) return;
            _value = clamped;
            _onValueChanged.Invoke(clamped);
        }
    }
}
