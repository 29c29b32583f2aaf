/*
 * Button that adds a subworld when clicked, using the SubWorldPanelController found on this object
 * or a parent in Start. It also turns off its own ReorderableListElement, so drag-and-drop cannot
 * move it within the subworld list.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using Zenject;

namespace WorldEditing.UIElements.Subworld
{
    public class AddSubworldBtn : MonoBehaviour, IPointerClickHandler
    {
        private SubWorldPanelController controller;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Add new subworld
            controller.AddSubWorld();
        }

        private void Start()
        {
            // Get parent Controller
            controller = GetComponentInParent<SubWorldPanelController>();

            // Disable drag and drop, should not be reorderable
            ReorderableListElement reorderableListElement = GetComponent<ReorderableListElement>();
            if(reorderableListElement)
                reorderableListElement.enabled = false;

        }
        
        /// <summary>
        /// Zenject factory that creates these buttons; its constructor is empty and only marked for
        /// injection.
        /// </summary>
        public class Factory : PlaceholderFactory<AddSubworldBtn>
        {
            [Inject]
            public Factory()
            {
            }
        }
    }
}
