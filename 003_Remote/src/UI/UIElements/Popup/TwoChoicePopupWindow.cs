/*
 * Popup base class that adds a deny button to the single-button popup. A deny click raises
 * DenyEvent with the popup as sender. CustomFactory creates one from any prefab through the DI
 * container and can replace the prefab's text.
 */
using System;
using UnityEngine;
using Zenject;

namespace UI.UIElements.Popup
{
    public class TwoChoicePopupWindow : BaseSinglePopupWindow
    {
        #region Serialized Fields

        public UnityEngine.UI.Button DenyButton;

        #endregion
        
        #region Events
        
        public event EventHandler DenyEvent;

        #endregion
        
        #region Construct Methods
        
        [Inject]
        private void Construct()
        {
            // Added at injection time, so the button works only on instances the container
            // created.
            DenyButton.onClick.AddListener(OnDenyClick);
        }
        
        #endregion

        #region Handling Internal Events

        private void OnDenyClick()
        {
            DenyEvent?.Invoke(this, EventArgs.Empty);
        }
        
        #endregion

        #region Installer

        public class CustomFactory : IFactory<GameObject, string, TwoChoicePopupWindow> 
        {
            private readonly DiContainer diContainer;     

            [Inject]
            public CustomFactory(DiContainer diContainer)
            {
                this.diContainer = diContainer;
            }

            /// <summary>
            /// Instantiating through the container lets Construct run and hook up the deny button.
            /// </summary>
            public TwoChoicePopupWindow Create(GameObject prefab, string contentText = null)
            { 
                var popup = diContainer.InstantiatePrefabForComponent<TwoChoicePopupWindow>(prefab);
                // When no text is given, the prefab's existing text is kept.
                if (contentText != null)
                {
                    popup.PopupText = contentText;
                }
                return popup;
            }
        }
        
        #endregion
    }
}
