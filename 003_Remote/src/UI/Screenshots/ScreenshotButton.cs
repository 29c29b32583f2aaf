/*
 * Enters screenshot mode on a pointer click by starting the manager's preparation coroutine
 * through the injected AsyncProcessor.
 */
using Utils;
using UnityEngine.EventSystems;
using Zenject;

namespace UI.Screenshots
{
    public class ScreenshotButton : UnityEngine.MonoBehaviour, IPointerClickHandler
    {
        private AsyncProcessor asyncProcessor;
        private TakeScreenshotManager takeScreenshotsManager;

        [Inject]
        public void Construct(TakeScreenshotManager takeScreenshotsManager, AsyncProcessor asyncProcessor)
        {
            this.takeScreenshotsManager = takeScreenshotsManager;
            this.asyncProcessor = asyncProcessor;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // PrepareToTakeScreenshot is an iterator that yields a frame; calling it alone would
            // only build the iterator, so it has to be run by StartCoroutine.
            asyncProcessor.StartCoroutine(takeScreenshotsManager.PrepareToTakeScreenshot());
        }
    }
}
