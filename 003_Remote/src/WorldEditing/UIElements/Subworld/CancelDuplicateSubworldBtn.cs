/*
 * Click handler that calls DispatchCancelRequireDelete on the panel model injected by Zenject, so
 * every listener on the panel leaves its delete-selection state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace WorldEditing.UIElements.Subworld
{
    public class CancelDuplicateSubworldBtn : MonoBehaviour, IPointerClickHandler
    {
        private SubWorldPanelModel model;

        [Inject]
        private void Construct(SubWorldPanelModel model)
        {
            this.model = model;
        }
        
        public void OnPointerClick(PointerEventData eventData)
        {
            model.DispatchCancelRequireDelete();
        }
    }
}
