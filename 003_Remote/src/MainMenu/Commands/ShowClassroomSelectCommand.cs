/*
 * Opens the classroom selection popup unless the context forbids switching, in which case a
 * localized OK popup explains why. Demo mode is checked first, then guest users, then students
 * with no classrooms.
 */
using Commands.CommandMonobehaviour.Behaviours;
using Demo;
using Guest.Service;
using I2.Loc;
using MainMenu.ChooseClassroom;
using UI;
using UI.UIElements.Popup;
using Users.Interfaces;
using Zenject;

namespace MainMenu.Commands
{
    public class ShowClassroomSelectCommand : BaseMonobehaviourCommand
    {
        IClassroomManager classroomManager;
        ChooseClassroomPopupManager classroomPopupManager;
        DemoManager demoManager;
        IPlayer player;
        IUIManager uiManager;
        
        [Inject]
        void Construct(IClassroomManager classroomManager
            , DemoManager demoManager,IUIManager uiManager, IPlayer player, ChooseClassroomPopupManager classroomPopupManager)
        {
            this.classroomManager = classroomManager;
            this.demoManager = demoManager;
            this.uiManager = uiManager;
            this.player = player;
            this.classroomPopupManager = classroomPopupManager;
        }

        public override void Execute()
        {
            if (demoManager.DemoMode)
            {
                uiManager.ShowOkPopup(LocalizationManager.GetTranslation("demo_NoClassSwitch")
                        , BearPopUp.BearType.Old);
                return;
            }
                
            // Case order matters: GuestUser is tested before IStudent. Managers and any other
            // player type reach the popup even with zero classrooms.
            switch (player)
            {
                case GuestUser _:
                    uiManager.ShowOkPopup(LocalizationManager.GetTranslation("guest_NoClassSwitch")
                        , BearPopUp.BearType.Old);
                    return;
                // Zero classrooms blocks only students.
                case IStudent _ when classroomManager.ClassroomCount == 0:
                    uiManager.ShowOkPopup(LocalizationManager.GetTranslation("portfolio_NoClassSwitch")
                        , BearPopUp.BearType.Old);
                    return;
                default:
                    classroomPopupManager.ShowPopup();
                    break;
            }
        }
    }
}
