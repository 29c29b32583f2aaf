/*
 * Displays a message fixed at construction for any exception, showing it exactly as given with no
 * translation step. The nested Factory lets Zenject create instances with that string as the
 * runtime argument while it injects the UI manager.
 */
using Events;
using UI;
using RSG;
using Zenject;

namespace Remote.ExceptionCommands
{
    public class MessageCommand : IWebExceptionCommand
    {
        private readonly string localizedMessage;
        private readonly IUIManager uiManager;

        public MessageCommand(string localizedMessage, IUIManager uiManager)
        {
            this.localizedMessage = localizedMessage;
            this.uiManager = uiManager;
        }

        public bool ShouldDisplay(WebRequestException ex) => true;

        public IPromise Execute(WebRequestException ex, WebExceptionButtons buttons = WebExceptionButtons.Close)
        {
            return uiManager.ShowErrorMessage(localizedMessage, buttons);
        }

        public class Factory : PlaceholderFactory<string, MessageCommand>
        {
        }
    }
}
