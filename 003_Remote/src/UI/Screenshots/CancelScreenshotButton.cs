/*
 * Ends screenshot mode on a pointer click by handing off to the injected screenshot manager's
 * reset.
 */
using UnityEngine.EventSystems;
using Zenject;

namespace UI.Screenshots
{
    public class CancelScreenshotButton : UnityEngine.MonoBehaviour, IPointerClickHandler
    {
        private TakeScreenshotManager takeScreenshotsManager;

        [Inject]
        public void Construct(TakeScreenshotManager takeScreenshotsManager)
        {
            this.takeScreenshotsManager = takeScreenshotsManager;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The reset destroys the overlay canvas made on entering the mode, so this click only
            // makes sense while that mode is active.
            takeScreenshotsManager.ResetScreenAfterCapture();
        }
    }
}
