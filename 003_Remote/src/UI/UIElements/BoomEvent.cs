/*
 * Relays a call to OnReadyToShowBear as an event telling subscribers the bear may now be shown.
 */
using System;
using UnityEngine;

namespace UI.UIElements
{
    public class BoomEvent : MonoBehaviour
    {
        public event EventHandler ReadyToShowBearEvent;

        public void OnReadyToShowBear()
        {
            ReadyToShowBearEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
