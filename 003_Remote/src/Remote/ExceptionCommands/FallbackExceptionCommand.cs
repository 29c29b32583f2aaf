/*
 * Generic error display that accepts every web request exception and picks its localized text from
 * the buttons on offer.
 */
using Events;
using UI;
using RSG;
using static I2.Loc.LocalizationManager;

namespace Remote.ExceptionCommands
{
    public class FallbackExceptionCommand : IWebExceptionCommand
    {
        private readonly IUIManager uiManager;

        public FallbackExceptionCommand(IUIManager uiManager)
        {
            this.uiManager = uiManager;
        }

        public bool ShouldDisplay(WebRequestException ex) => true;

        public IPromise Execute(WebRequestException ex, WebExceptionButtons buttons = WebExceptionButtons.Close)
        {
            // Example: buttons that include Retry select Error_Generic, while the default Close
            // alone selects Error_Generic_WithoutRetry, so the text fits whether or not a retry
            // button appears.
            var term = buttons.HasFlag(WebExceptionButtons.Retry) ? "Error_Generic" : "Error_Generic_WithoutRetry";
            var message = GetTranslation(term, true, 0, true);
            return uiManager.ShowErrorMessage(message, buttons);
        }
    }
}
