// Stand-in for TextMeshPro's TMPro.TMP_Dropdown (package not available here).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }

            public OptionData(string text, Sprite image)
            {
                this.text = text;
                this.image = image;
            }

            public string text { get; set; }
            public Sprite image { get; set; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        private List<OptionData> _options = new List<OptionData>();
        private DropdownEvent _onValueChanged = new DropdownEvent();
        private int _value;
        private bool _expanded;

        public TMP_Text captionText { get; set; }

        public List<OptionData> options
        {
            get => _options;
            set { _options = value; RefreshShownValue(); }
        }

        public DropdownEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        // As Unity: ignored when unchanged or without options, else clamped, shown and reported.
        public int value
        {
            get => _value;
            set
            {
                if (value == _value || _options.Count == 0) return;
                _value = Mathf.Clamp(value, 0, _options.Count - 1);
                RefreshShownValue();
                _onValueChanged.Invoke(_value);
            }
        }

        public bool IsExpanded => _expanded;

        public void Show()
        {
            // Only a flag is set here. No option list is built, while TextMeshPro creates a list
            // object for the user to pick from.
            if (IsInteractable()) _expanded = true;
        }

        public void Hide()
        {
            _expanded = false;
        }

        public void RefreshShownValue()
        {
            // Only the caption text is refreshed. An option's image is shown nowhere in this stub.
            if (captionText != null)
                captionText.text = _value < _options.Count ? _options[_value].text : "";
        }

        public void ClearOptions()
        {
            _options.Clear();
            _value = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (var option in options) _options.Add(new OptionData(option));
            RefreshShownValue();
        }

        public void AddOptions(List<OptionData> options)
        {
            _options.AddRange(options);
            RefreshShownValue();
        }
    }
}
