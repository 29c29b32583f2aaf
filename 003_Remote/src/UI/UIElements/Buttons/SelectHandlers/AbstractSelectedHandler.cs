/*
 * Base for components that react to a button's selected state through DoSelect.
 */
using UnityEngine;

namespace UI.UIElements.Buttons.SelectHandlers
{
    public abstract class AbstractSelectedHandler : MonoBehaviour
    {
        public abstract void DoSelect(bool isSelected);
    }
}
