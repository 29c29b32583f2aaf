/*
 * Activates every listed GameObject when selected and deactivates all of them otherwise, so they
 * are visible only while selected.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.UIElements.Buttons.SelectHandlers
{
    public class HideGameObSelectHandler : AbstractSelectedHandler
    {
        [SerializeField] private List<GameObject> gameObList;

        public override void DoSelect(bool isSelected)
        {
            foreach (var gameOb in gameObList) gameOb.SetActive(isSelected);
        }
    }
}
