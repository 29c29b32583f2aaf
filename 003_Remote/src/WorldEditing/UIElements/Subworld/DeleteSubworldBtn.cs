/*
 * Click handler that runs the injected DeleteSubworldCommand. The id of the subworld to delete is
 * written straight onto that command through ToDeleteId, so the command must be given an id before
 * a click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WorldEditing.Commands;
using Zenject;

namespace WorldEditing.UIElements.Subworld
{
    public class DeleteSubworldBtn : MonoBehaviour, IPointerClickHandler
    {
        private DeleteSubworldCommand deleteCommand;

        private int toDeleteID;

        [Inject]
        private void Construct(DeleteSubworldCommand deleteCommand)
        {
            this.deleteCommand = deleteCommand;
        }

        /// <summary>
        /// Write-only property; it stores the id on the command and not on this button.
        /// </summary>
        public int ToDeleteId
        {
            set { deleteCommand.ToDeleteId = value; }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            deleteCommand.Execute();
        }
    }
}
