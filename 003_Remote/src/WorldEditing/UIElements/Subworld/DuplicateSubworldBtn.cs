/*
 * Click handler that runs the DuplicateSubworldCommand supplied by Zenject; the command itself
 * decides which subworld to copy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WorldEditing.Commands;
using Zenject;

namespace WorldEditing.UIElements.Subworld
{
    public class DuplicateSubworldBtn : MonoBehaviour, IPointerClickHandler
    {
        private DuplicateSubworldCommand duplicateCommand;

        [Inject]
        private void Construct(DuplicateSubworldCommand duplicateCommand)
        {
            this.duplicateCommand = duplicateCommand;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            duplicateCommand.Execute();
        }
    }
}
