/*
 * Base for main-menu screen controllers. Subclasses call Shown, Hidden or CantShow to raise the
 * matching event for listeners, and must implement ClearCache.
 */
using System;

namespace MainMenu.Controllers
{
    public abstract class BaseScreenController
    {
        public event EventHandler CantShowEvent;
        public event EventHandler ShowEvent;
        public event EventHandler HideEvent;

        /// <summary>
        /// Virtual, unlike Shown and Hidden, so subclasses can add behaviour when a screen cannot
        /// be shown.
        /// </summary>
        protected virtual void CantShow()
        {
            CantShowEvent?.Invoke(this, EventArgs.Empty);
        }

        protected void Shown()
        {
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        protected void Hidden()
        {
            HideEvent?.Invoke(this, EventArgs.Empty);
        }

        public abstract void ClearCache();
    }
}
