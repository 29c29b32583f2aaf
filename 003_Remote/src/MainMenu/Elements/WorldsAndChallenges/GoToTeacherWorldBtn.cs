/*
 * On a pointer click, builds a deep link of the form "ClassmateChallenges/<id>" from the manager
 * ID of the current classroom, then runs the injected deep-link command with it.
 */
using Commands;
using MainMenu.Commands;
using Users.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace MainMenu.Elements.WorldsAndChallenges
{
    public class GoToTeacherWorldBtn : MonoBehaviour, IPointerClickHandler
    {
        private IClassroomManager classroomManager;
        private MainMenuDeepLinkCommand deepLinkCommand;
        
        [Inject]
        private void Construct(
            IClassroomManager classroomManager,
            MainMenuDeepLinkCommand deepLinkCommand)
        {
            this.classroomManager = classroomManager;
            this.deepLinkCommand = deepLinkCommand;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Example: a manager ID of 42 gives "ClassmateChallenges/42". CurrentClassroom and its
            // Manager must already be set when the click arrives.
            deepLinkCommand.DeepLink = string.Format("{0}/{1}", "ClassmateChallenges", classroomManager.CurrentClassroom.Manager.ID);
            deepLinkCommand.Execute();
        }
    }
}
