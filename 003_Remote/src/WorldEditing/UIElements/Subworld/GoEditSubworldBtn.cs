/*
 * Click handler that asks the injected SubWorldPanelModel to open the current subworld for editing
 * through AccessCurrentSubworld.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace WorldEditing.UIElements.Subworld
{
    public class GoEditSubworldBtn : MonoBehaviour, IPointerClickHandler
    {
        public SubWorldPanelController Controller;
        private SubWorldPanelModel model;

        [Inject]
        private void Construct(SubWorldPanelModel model)
        {
            this.model = model;
        }
        
        public void OnPointerClick(PointerEventData eventData)
        {
            model.AccessCurrentSubworld();
        }
    }
}
