/*
 * Controllers are registered per enum state. ChangeState looks up the controller for the new
 * state, starts hiding the current one, makes the new one current at once, and shows it only after
 * the hide promise resolves.
 */
using System;
using System.Collections.Generic;
using LoginScreen.LoginFlow;
using RSG;

namespace Utils.UI
{
    /// <summary>
    /// Shows the content controller of the popup's current state, hiding the previous one first.
    /// </summary>
    public class PopupContentSwitcher
    {
        private readonly Dictionary<Enum, IPopupContentController> controllers = new Dictionary<Enum, IPopupContentController>();

        public IPopupContentController CurrentController { get; private set; }

        public void AddStateControllerPair(Enum state, IPopupContentController controller)
        {
            // Registering a state again replaces its controller.
            controllers[state] = controller;
        }

        public IPromise ChangeState(Enum state)
        {
            // An unregistered state throws KeyNotFoundException before anything changes.
            var next = controllers[state];
            var hidden = CurrentController != null ? CurrentController.Hide() : PromiseUtil.Resolve();
            CurrentController = next;
            return hidden.Then(() => next.Show());
        }

        public void ClearController()
        {
            // This forgets the current controller without hiding it, so the next ChangeState shows
            // its controller with no hide step.
            CurrentController = null;
        }
    }
}
