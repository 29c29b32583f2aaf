/*
 * Home screen with avatar, challenges and classroom buttons. At injection, each button whose
 * section has no registered element is disabled. Every enable or disable builds a fresh
 * EnableDisableButtonCommand from the factory and runs it at once.
 */
using Commands;
using Demo;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace MainMenu.Elements.HomeElement
{
    public class HomeElementView : MonoBehaviour
    {
        /// <summary>
        /// Kept for the public Enable and Disable methods, which can be called after Construct.
        /// </summary>
        EnableDisableButtonCommand.Factory enableCommandFactory;
        
        public Button myAvatarBtn;
        public Button myChallengesBtn;
        public Button myClassroomBtn;

        [Inject]
        protected void Construct(MainMenuElementManager elementManager, EnableDisableButtonCommand.Factory enableCommandFactory)
        {
            this.enableCommandFactory = enableCommandFactory;
            
            // A null element means that section is not available, so its button is disabled;
            // buttons of present sections are left as they are.
            if (elementManager.GetElement(MainMenuSections.MyAvatar) == null)
            {
                DisableAvatar();
            }
            if (elementManager.GetElement(MainMenuSections.MyClassroom) == null)
            {
                DisableClassroom();
            }
            if (elementManager.GetElement(MainMenuSections.MyChallenges) == null)
            {
                DisableChallenges();
            }
        }

        public void EnableClassroom()
        {
            // The boolean argument selects enabling (true) or disabling (false) for the given
            // button.
            enableCommandFactory.Create(myClassroomBtn, true).Execute();
        }

        public void EnableChallenges()
        {
            enableCommandFactory.Create(myChallengesBtn, true).Execute();
        }

        public void EnableAvatar()
        {
            enableCommandFactory.Create(myAvatarBtn, true).Execute();
        }

        public void DisableClassroom()
        {
            enableCommandFactory.Create(myClassroomBtn, false).Execute();
        }

        public void DisableChallenges()
        {
            enableCommandFactory.Create(myChallengesBtn, false).Execute();
        }

        public void DisableAvatar()
        {
            enableCommandFactory.Create(myAvatarBtn, false).Execute();
        }

        #region ClassrooomFactory

        public class Factory : PlaceholderFactory<HomeElementView>
        {
        }

        #endregion
    }
}
