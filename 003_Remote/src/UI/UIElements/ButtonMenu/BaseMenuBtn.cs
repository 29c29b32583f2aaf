/*
 * A menu button carrying a typed Value. A click raises BtnClickEvent for a listener to handle but
 * does not change selection by itself. DoSelect and DoUnSelect set IsSelected, run the subclass
 * hook, then pass the new state to every handler in selectedHandlerList.
 */
using System;
using System.Collections.Generic;
using UI.UIElements.Buttons.SelectHandlers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.UIElements.ButtonMenu
{
    public class BaseMenuBtn<T> : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private List<AbstractSelectedHandler> selectedHandlerList;

        protected bool IsSelected;
        public T Value;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (BtnClickEvent != null) BtnClickEvent.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler BtnClickEvent;

        public void DoSelect()
        {
            IsSelected = true;
            DoSelectImplementation();
            InvokeSelectedHandlers();
        }

        public void DoUnSelect()
        {
            IsSelected = false;
            DoDeselectImplementation();
            InvokeSelectedHandlers();
        }

        /// <summary>
        /// Handlers run in list order after the subclass hook, so each one sees the updated
        /// IsSelected.
        /// </summary>
        private void InvokeSelectedHandlers()
        {
            foreach (var selectedHandler in selectedHandlerList)
                selectedHandler.DoSelect(IsSelected);
        }


        protected virtual void DoSelectImplementation()
        {
        }

        protected virtual void DoDeselectImplementation()
        {
        }
    }
}
