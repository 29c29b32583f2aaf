/*
 * A single popup whose text comes from the factory's string argument at creation. It exposes its
 * serialized hyperlink component so callers can listen for link clicks.
 */
using UI.Behaviors;
using UnityEngine;
using UI.UIElements.Popup;
using Zenject;

namespace MainMenu.Tutorial.SimpleTutorial
{
    public class SimpleTutorialPopup : BaseSinglePopupWindow
    {
        [SerializeField] private OpenHyperlinks openHyperlinks;
        
        [Inject]
        private void Construct(string text)
        {
            PopupText = text;
        }

        public OpenHyperlinks OpenHyperlinks => openHyperlinks;

        public class Factory : PlaceholderFactory<string, SimpleTutorialPopup>
        {
        }
    }
}
