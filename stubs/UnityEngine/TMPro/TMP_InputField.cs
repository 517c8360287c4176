// Stand-in for TextMeshPro's TMPro.TMP_InputField (package not available here).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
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

        [Serializable]
        public class SelectionEvent : UnityEvent<string>
        {
        }

        private OnChangeEvent _onValueChanged = new OnChangeEvent();
        private SubmitEvent _onEndEdit = new SubmitEvent();
        private SubmitEvent _onSubmit = new SubmitEvent();
        private SelectionEvent _onSelect = new SelectionEvent();
        private SelectionEvent _onDeselect = new SelectionEvent();
        private string _text = "";
        private int _characterLimit;
        private int _anchor;
        private int _focus;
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

        public SelectionEvent onSelect
        {
            get => _onSelect;
            set => _onSelect = value;
        }

        public SelectionEvent onDeselect
        {
            get => _onDeselect;
            set => _onDeselect = value;
        }

        /// <summary>
        /// The value is only stored. Unlike TextMeshPro, typed characters are not checked against
        /// it here.
        /// </summary>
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
                string limited = InputEditing.Limit(value, _characterLimit);
                _anchor = Math.Min(_anchor, limited.Length);
                _focus = Math.Min(_focus, limited.Length);
                if (limited == _text) return;
                _text = limited;
                _onValueChanged.Invoke(_text);
            }
        }

        public bool isFocused => _focused;

        public int caretPosition
        {
            get => _focus;
            set => _anchor = _focus = Mathf.Clamp(value, 0, _text.Length);
        }

        public int selectionAnchorPosition
        {
            get => _anchor;
            set => _anchor = Mathf.Clamp(value, 0, _text.Length);
        }

        public int selectionFocusPosition
        {
            get => _focus;
            set => _focus = Mathf.Clamp(value, 0, _text.Length);
        }

        public void ActivateInputField()
        {
            if (_focused || !IsInteractable() || !enabled || !gameObject.activeInHierarchy) return;
            _focused = true;
            _anchor = _focus = _text.Length;
        }

        public void DeactivateInputField(bool clearSelection = false)
        {
            _focused = false;
            if (clearSelection) _anchor = _focus;
        }

        public override void OnSelect(BaseEventData eventData)
        {
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            // Unlike TextMeshPro, this raises neither onEndEdit nor onDeselect, OnSelect does not
            // raise onSelect, and nothing in this stub raises onSubmit.
            DeactivateInputField();
        }

        // Types one key at the caret (at the end while unfocused) and reports a change.
        public void ProcessEvent(Event e)
        {
            if (!_focused) _anchor = _focus = _text.Length;
            // Only printable characters, Backspace and Delete change the text. Arrow keys, Return
            // and shortcuts do nothing here, unlike in TextMeshPro's input field.
            if (InputEditing.Apply(e, ref _text, ref _anchor, ref _focus, _characterLimit))
                _onValueChanged.Invoke(_text);
        }
    }
}
