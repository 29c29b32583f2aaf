/*
 * Dims and disables a UI Button, or restores it, according to `IsEnabling`. It makes sure a
 * `CanvasGroup` exists, sets that group's alpha and raycast blocking, and then sets the button's
 * `interactable` and `enabled` flags. The nested factory builds instances from a button and a flag
 * through Zenject.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Commands
{
    public class EnableDisableButtonCommand : ICommand
    {
        [Inject]
        public EnableDisableButtonCommand(Button button, bool isEnabling)
        {
            Button = button;
            IsEnabling = isEnabling;
        }

        public bool IsEnabling { get; set; }
        public Button Button { get; set; }

        public void Execute()
        {
            // A missing or destroyed button makes `Execute` do nothing, since Unity objects
            // compare equal to null once destroyed.
            if (Button == null)
            {
                return;
            }

            CanvasGroup canvasGroup = Button.GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                // The `CanvasGroup` is added only on the first run for a button. Later runs reuse
                // it.
                canvasGroup = Button.gameObject.AddComponent<CanvasGroup>();
            }

            EnableDisableCanvasGroup(canvasGroup);
            Button.interactable = IsEnabling;
            Button.enabled = IsEnabling;
        }

        private void EnableDisableCanvasGroup(CanvasGroup canvasGroup)
        {
            // When disabling, alpha 0.4 leaves the button at 40% opacity. Turning off
            // `blocksRaycasts` stops pointer hits on the group's children as well.
            canvasGroup.alpha = IsEnabling ? 1f : 0.4f;
            canvasGroup.blocksRaycasts = IsEnabling;
        }

        public class Factory : PlaceholderFactory<Button, bool, EnableDisableButtonCommand>
        {
            [Inject]
            public Factory()
            {
            }

            /// <summary>
            /// This only forwards to the base `Create`, with the parameters named for this command.
            /// </summary>
            public new EnableDisableButtonCommand Create(Button button, bool enabled)
            {
                return base.Create(button, enabled);
            }
        }
    }
}
