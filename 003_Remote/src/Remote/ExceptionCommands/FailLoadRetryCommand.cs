/*
 * Shows a localized failed-load, please-retry message for any web request exception, passing the
 * caller's buttons through to the UI manager.
 */
using Events;
using UI;
using RSG;
using Zenject;
using static I2.Loc.LocalizationManager;

namespace Remote.ExceptionCommands
{
    public class FailLoadRetryCommand : IWebExceptionCommand
    {
        private IUIManager uiManager;

        /// <summary>
        /// Zenject calls this method to set uiManager, so Execute before injection would hit a null
        /// field.
        /// </summary>
        [Inject]
        public void Construct(IUIManager uiManager)
        {
            this.uiManager = uiManager;
        }

        public bool ShouldDisplay(WebRequestException ex) => true;


        public IPromise Execute(WebRequestException ex, WebExceptionButtons buttons = WebExceptionButtons.Close)
        {
            string message = GetTranslation("Failed_Load_Please_Retry", true, 0, true, false);
            return uiManager.ShowErrorMessage(message, buttons);
        }
    }
}
