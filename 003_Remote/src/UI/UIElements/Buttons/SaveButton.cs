/*
 * Saves the world on click. A failure is only logged to the console: no popup appears and nothing
 * else follows.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WorldEditing.Commands;
using Zenject;

namespace UI.UIElements.Buttons
{
    public class SaveButton : MonoBehaviour, IPointerClickHandler
    {
        private ISaveWorldCommand saveWorldCommand;

        [Inject]
        public void Construct(ISaveWorldCommand saveWorldCommand)
        {
            this.saveWorldCommand = saveWorldCommand;
        }

//// Event Handlers

        public void OnPointerClick(PointerEventData eventData)
        {
            saveWorldCommand
                .Execute()
                .Catch(Debug.LogException);
        }
    }
}
