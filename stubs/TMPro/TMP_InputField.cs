// TextMeshPro stand-in (replaces TMPro): input field holding its text and focus, firing its value, edit, submit and selection events; the caret and drawing do nothing.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SelectionEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_CharacterLimit;
        private bool focused;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public SelectionEvent onSelect { get; set; } = new SelectionEvent();
        public SelectionEvent onDeselect { get; set; } = new SelectionEvent();

        public bool isFocused => focused;
        public int caretPosition { get; set; }

        public int characterLimit
        {
            get => m_CharacterLimit;
            set => m_CharacterLimit = Math.Max(0, value);
        }

        public string text
        {
            get => m_Text;
            set
            {
                var v = value ?? "";
                if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit)
                {
                    v = v.Substring(0, m_CharacterLimit);
                }
                if (v == m_Text)
                {
                    return;
                }
                m_Text = v;
                caretPosition = Math.Min(caretPosition, v.Length);
                onValueChanged.Invoke(v);
            }
        }

        public void ActivateInputField()
        {
            if (IsActive() && IsInteractable())
            {
                // Focus starts at once here. TMP_InputField only flags the activation and focuses
                // on its next LateUpdate, so its isFocused stays false until then.
                focused = true;
            }
        }

        public void DeactivateInputField(bool preserveSelection = false)
        {
            if (focused)
            {
                focused = false;
                onEndEdit.Invoke(m_Text);
            }
        }

        /// <summary>
        /// shift is ignored here; TMP_InputField keeps the selection anchor and extends the
        /// selection when shift is true.
        /// </summary>
        public void MoveTextEnd(bool shift) => caretPosition = m_Text.Length;

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            onSelect.Invoke(m_Text);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
            onDeselect.Invoke(m_Text);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                ActivateInputField();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            if (!focused)
            {
                ActivateInputField();
                return;
            }
            onSubmit.Invoke(m_Text);
            DeactivateInputField();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }
    }
}
