/*
 * Shows the message text carried on the exception itself and passes the caller's buttons through.
 */
using Events;
using UI;
using RSG;

namespace Remote.ExceptionCommands
{
    public class ServerProvidedMessageCommand : IWebExceptionCommand
    {
        private readonly IUIManager uiManager;

        public ServerProvidedMessageCommand(IUIManager uiManager)
        {
            this.uiManager = uiManager;
        }

        /// <summary>
        /// A null or empty LocalizedMessage gives false, so this command never opens a blank
        /// dialog.
        /// </summary>
        public bool ShouldDisplay(WebRequestException ex) => !string.IsNullOrEmpty(ex.LocalizedMessage);


        public IPromise Execute(WebRequestException ex, WebExceptionButtons buttons = WebExceptionButtons.Close)
        {
            return uiManager.ShowErrorMessage(ex.LocalizedMessage, buttons);
        }
    }
}
