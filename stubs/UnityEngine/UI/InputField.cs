// Stand-in for Unity's UnityEngine.UI.InputField (engine not available here).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard,
            Autocorrected,
            IntegerNumber,
            DecimalNumber,
            Alphanumeric,
            Name,
            EmailAddress,
            Password,
            Pin,
            Custom
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private OnChangeEvent _onValueChanged = new OnChangeEvent();
        private SubmitEvent _onEndEdit = new SubmitEvent();
        private SubmitEvent _onSubmit = new SubmitEvent();
        private string _text = "";
        private int _characterLimit;
        private bool _focused;

        public OnChangeEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        public SubmitEvent onEndEdit
        {
            get => _onEndEdit;
            set => _onEndEdit = value;
        }

        public SubmitEvent onSubmit
        {
            get => _onSubmit;
            set => _onSubmit = value;
        }

        public ContentType contentType { get; set; }

        public int characterLimit
        {
            get => _characterLimit;
            set { _characterLimit = Math.Max(0, value); text = _text; }
        }

        public string text
        {
            get => _text;
            set
            {
                // Only the character limit is applied here, while Unity also drops characters that
                // the content type doesn't allow.
                string limited = InputEditing.Limit(value, _characterLimit);
                if (limited == _text) return;
                _text = limited;
                _onValueChanged.Invoke(_text);
            }
        }

        public bool isFocused => _focused;

        public void ActivateInputField()
        {
            if (_focused || !IsInteractable() || !enabled || !gameObject.activeInHierarchy) return;
            _focused = true;
        }

        public override void OnSelect(BaseEventData eventData)
        {
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            // Unlike Unity, deselecting does not raise onEndEdit, and nothing in this stub raises
            // onSubmit.
            _focused = false;
        }
    }
}
