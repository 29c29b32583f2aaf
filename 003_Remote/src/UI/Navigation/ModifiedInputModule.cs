/*
 * Runs a reduced per-frame input loop on top of StandaloneInputModule. On Windows, Linux or macOS
 * it processes nothing while the event system lacks focus. Otherwise it sends an update event to
 * the selected object and handles direct touches. Mouse input is processed only when no touch is
 * present. SendSubmitEventToSelectedObject is called only when navigation events are on and the
 * update event went unused. No move events are sent.
 */
using UnityEngine;

namespace UI.Navigation
{
    public class ModifiedInputModule : UnityEngine.EventSystems.StandaloneInputModule
    {
        public override void Process()
        {
            if (!eventSystem.isFocused && ShouldIgnoreEventsOnNoFocus())
            {
                return;
            }

            bool usedEvent = SendUpdateEventToSelectedObject();

            // case 1004066 - touch / mouse events should be processed before navigation events in case
            // they change the current selected gameobject and the submit button is a touch / mouse button.

            if (!ProcessTouchEvents() && input.mousePresent)
            {
                ProcessMouseEvent();
            }

            if (eventSystem.sendNavigationEvents)
            {
                if (!usedEvent)
                {
                    SendSubmitEventToSelectedObject();
                }
            }
        }

        private bool ProcessTouchEvents()
        {
            for (var i = 0; i < input.touchCount; ++i)
            {
                Touch touch = input.GetTouch(i);

                // Indirect touches are skipped and get no pointer data.
                if (touch.type == TouchType.Indirect)
                {
                    continue;
                }

                bool released;
                bool pressed;
                // The out flags tell whether this touch began or ended this frame, which decides
                // the press handling below.
                UnityEngine.EventSystems.PointerEventData originalPointerData = GetTouchPointerEventData(touch, out pressed, out released);

                ProcessTouchPress(originalPointerData, pressed, released);

                if (!released)
                {
                    ProcessMove(originalPointerData);
                    ProcessDrag(originalPointerData);
                }
                else
                {
                    // Pointer data for a lifted finger is discarded so a later touch with the same
                    // id starts fresh.
                    RemovePointerData(originalPointerData);
                }
            }

            // This is true whenever any touch exists, including indirect ones skipped above, so
            // mouse processing is suppressed for that frame.
            return input.touchCount > 0;
        }

        private bool ShouldIgnoreEventsOnNoFocus()
        {
            // Every other family, which reports as Other, keeps processing input while unfocused.
            switch (SystemInfo.operatingSystemFamily)
            {
                case OperatingSystemFamily.Windows:
                case OperatingSystemFamily.Linux:
                case OperatingSystemFamily.MacOSX:
                    return true;
            }

            return false;
        }
    }
}
