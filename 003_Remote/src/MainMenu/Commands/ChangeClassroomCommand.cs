/*
 * Switches the player's current classroom. It calls GetMyClassrooms first, then sets the new
 * current classroom. If the classmate section is open, it moves to MyClassroom. Finally it runs
 * the cache refresh, so views rebuild against the new classroom.
 */
using Commands;
using Commands.PromiseCommands;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using Users.Interfaces;
using Zenject;

namespace MainMenu.Commands
{
    public class ChangeClassroomCommand : ICommand
    {
        private readonly IClassroomManager classroomManager;
        private readonly MainMenuElementManager elementManager;
        private readonly RefreshCacheCommand refreshCacheCommand;

        [Inject]
        public ChangeClassroomCommand(RefreshCacheCommand refreshCacheCommand
            , IClassroomManager classroomManager, MainMenuElementManager elementManager)
        {
            this.refreshCacheCommand = refreshCacheCommand;
            this.classroomManager = classroomManager;
            this.elementManager = elementManager;
        }

        public IClassroom Classroom { get; set; }

        public void Execute()
        {
            classroomManager.GetMyClassrooms(true);
            classroomManager.CurrentClassroom = Classroom;

            // The classmate view resolves its classmate from CurrentClassroom's students, so it is
            // left rather than kept open after the classroom changes.
            if (elementManager.CurrentSection == MainMenuSections.ClassmateChallenge)
            {
                //Forward
                elementManager.CurrentSection = MainMenuSections.MyClassroom;
            }

            // The refresh runs last, so it sees both the new current classroom and the final
            // section.
            refreshCacheCommand.Execute();
        }
    }
}
