/*
 * Sends connectivity failures to the dedicated no-internet popup instead of the generic error
 * dialog. ShouldDisplay claims status 0 or -1. Both Execute overloads return the popup
 * controller's promise, and the buttons argument is ignored.
 */
using Events;
using UI;
using UI.UIElements.Popup;
using UnityEngine;
using RSG;
using static I2.Loc.LocalizationManager;

namespace Remote.ExceptionCommands
{
    public class NoInternetExceptionCommand : IWebExceptionCommand
    {
        private readonly NoInternetPopupController noInternetPopupController;

        public NoInternetExceptionCommand(NoInternetPopupController noInternetPopupController)
        {
            this.noInternetPopupController = noInternetPopupController;
        }

        public bool ShouldDisplay(WebRequestException ex) => (int)ex.StatusCode == 0 || (int)ex.StatusCode == -1;

        public IPromise Execute(WebRequestException ex,
            WebExceptionButtons buttons = WebExceptionButtons.Close)
        {
            return noInternetPopupController.ShowPopup();
        }

        /// <summary>
        /// This overload lets callers show the popup when they have no exception object.
        /// </summary>
        public IPromise Execute()
        {
            return noInternetPopupController.ShowPopup();
        }
    }
}
