/*
 * Zooms by ZoomIncrement on click, and after every zoom change enables or disables its own Button
 * through an EnableDisableButtonCommand. The button stays enabled only while one more step would
 * keep the level within 1 to 4. Its state is first set by the first zoom change event after
 * injection.
 */
using Commands;
using Isometric;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace WorldEditing.UIElements
{
    public class ZoomButton : MonoBehaviour, IPointerClickHandler
    {
        private EnableDisableButtonCommand enableDisableCommand;
        public int ZoomIncrement;
        private ZoomManager zoomManager;

        #region Construct

        [Inject]
        public void Construct(ZoomManager zoomManager, EnableDisableButtonCommand.Factory enableDisableFactory)
        {
            this.zoomManager = zoomManager;
            this.zoomManager.ZoomChangedEvent += OnZoomChange;
            enableDisableCommand = enableDisableFactory.Create(GetComponent<Button>(), false);
        }

        #endregion

        #region Behaviors

        private void OnZoomChange(object sender, System.EventArgs e)
        {
            var newLevel = zoomManager.CurrentZoomLevel + ZoomIncrement;
            // Example: at level 4 with ZoomIncrement +1 the new level is 5, so the button is
            // disabled. At level 2 the new level is 3, so it is enabled. The same test with -1
            // disables the button at level 1.
            if (newLevel > 4 || newLevel < 1)
            {
                enableDisableCommand.IsEnabling = false;
                enableDisableCommand.Execute();
            }
            else
            {
                enableDisableCommand.IsEnabling = true;
                enableDisableCommand.Execute();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            zoomManager.Zoom(ZoomIncrement);
        }

        #endregion
    }
}
