/*
 * A radio-style menu over the BaseMenuBtn children that Awake collects, inactive ones included. A
 * click selects its button only while Enabled. Selecting deselects every button, selects the new
 * one and, when notify is set, calls NotifyChanges and then raises SelectionChanged. Selecting the
 * button that is already selected does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UI.UIElements.ButtonMenu
{
    public class ButtonMenu<T> : MonoBehaviour
    {
        protected List<BaseMenuBtn<T>> ButtonList;

        public BaseMenuBtn<T> SelectedBtn { get; private set; }

        public bool Enabled { get; set; } = true;

        public event EventHandler<T> SelectionChanged;

        protected virtual void Awake()
        {
            ButtonList = GetComponentsInChildren<BaseMenuBtn<T>>(true).ToList();
            foreach (var btn in ButtonList)
            {
                btn.BtnClickEvent += OnBtnClick;
            }
        }

        public BaseMenuBtn<T> GetButton(T value)
        {
            // Compares each button's Value with Equals and returns the first match, or null if
            // none match.
            return ButtonList.Find(btn => btn.Value.Equals(value));
        }

        public void SelectBtnWithValue(T value, bool notify = true)
        {
            SelectBtn(GetButton(value), notify);
        }

        public void DeselectAll()
        {
            foreach (var btn in ButtonList)
            {
                btn.DoUnSelect();
            }

            SelectedBtn = null;
        }

        public void ShowOnlyBtnWithValue(T value)
        {
            foreach (var btn in ButtonList)
            {
                // Hides every other button without changing which one is selected.
                btn.gameObject.SetActive(btn.Value.Equals(value));
            }
        }

        protected virtual void NotifyChanges(T value)
        {
        }

        private void OnBtnClick(object sender, EventArgs e)
        {
            if (Enabled)
            {
                SelectBtn((BaseMenuBtn<T>) sender, true);
            }
        }

        private void SelectBtn(BaseMenuBtn<T> btn, bool notify)
        {
            if (btn == SelectedBtn)
            {
                return;
            }

            // Clearing all buttons first keeps at most one button selected.
            DeselectAll();
            SelectedBtn = btn;
            btn.DoSelect();

            if (notify)
            {
                NotifyChanges(btn.Value);
                SelectionChanged?.Invoke(this, btn.Value);
            }
        }
    }
}
