/*
 * Keeps a selected flag. Every set, even to the same value, pushes it to each handler in
 * selectedHandlerList, in list order.
 */
using System.Collections.Generic;
using UI.UIElements.Buttons.SelectHandlers;
using UnityEngine;

namespace UI.UIElements.Buttons
{
    public class SelectableBtn : MonoBehaviour
    {
        [SerializeField] private List<AbstractSelectedHandler> selectedHandlerList;

        private bool isSelected;

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                foreach (var selectedHandler in selectedHandlerList) selectedHandler.DoSelect(value);
            }
        }
    }
}
