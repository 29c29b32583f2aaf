/*
 * Toggles full-screen mode on click and sends a FullScreenClicked analytics event holding
 * Screen.fullScreen as read after the toggle. On mobile platforms the button deactivates itself in
 * Start.
 */
using Analytics;
using Constants;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace UI.Behaviors
{
    public class FullScreenBtn : MonoBehaviour, IPointerClickHandler
    {
        private IAnalyticsManager analyticsManager;

        [Inject]
        public void Construct(IAnalyticsManager analyticsManager)
        {
            this.analyticsManager = analyticsManager;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Screen.fullScreen = !Screen.fullScreen;

            analyticsManager.SendCustomEvent("FullScreenClicked",
                new System.Collections.Generic.Dictionary<string, object> {{"isFullScreen", Screen.fullScreen}});
        }

        public void Start()
        {
            if (PlatformDefinition.IS_MOBILE)
                gameObject.SetActive(false);
        }
    }
}
