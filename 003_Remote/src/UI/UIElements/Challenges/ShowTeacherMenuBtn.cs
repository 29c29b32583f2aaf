/*
 * On pointer press, creates a new window through one of two factories and shows it, choosing by
 * the injected user's type.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Users.Interfaces;
using Zenject;
using Users;

namespace UI.UIElements.Challenges
{
    public class ShowTeacherMenuBtn : MonoBehaviour, IPointerDownHandler
    {
        private TeacherMenuWindow.Factory teacherMenuFactory;
        private IUIManager uiManager;
        private IUser user;
        private TeacherWorldSettingsWindow.Factory worldSettingsFactory;

        [Inject]
        private void Construct(
            IUIManager uiManager,
            IUser user,
            TeacherMenuWindow.Factory teacherMenuFactory,
            TeacherWorldSettingsWindow.Factory worldSettingsFactory
        )
        {
            this.uiManager = uiManager;
            this.user = user;
            this.teacherMenuFactory = teacherMenuFactory;
            this.worldSettingsFactory = worldSettingsFactory;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // An IStudent user gets the teacher menu window, and any other user gets the world
            // settings window.
            switch (user)
            {
                case IStudent student:
                    uiManager.ShowWindow(teacherMenuFactory.Create());
                    break;
                default:
                    uiManager.ShowWindow(worldSettingsFactory.Create());
                    break;
            }
        }
    }
}
