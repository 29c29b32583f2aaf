/*
 * Shows a localized forbidden-error message, and ShouldDisplay claims only exceptions whose HTTP
 * status is 403; any other code gives false.
 */
using Events;
using UI;
using RSG;
using static I2.Loc.LocalizationManager;

namespace Remote.ExceptionCommands
{
    public class ForbiddenExceptionCommand : IWebExceptionCommand
    {
        private readonly IUIManager uiManager;

        public ForbiddenExceptionCommand(IUIManager uiManager)
        {
            this.uiManager = uiManager;
        }

        /// <summary>
        /// Unlike its sibling commands, this method declares no default value for buttons.
        /// </summary>
        public IPromise Execute(WebRequestException ex, WebExceptionButtons buttons)
        {
            var message = GetTranslation("ForbiddenErrorMessage", true, 0, true);
            return uiManager.ShowErrorMessage(message, buttons);
        }

        public bool ShouldDisplay(WebRequestException ex)
        {
            return (int)ex.StatusCode == 403;
        }
    }
}
