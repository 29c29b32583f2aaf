/*
 * At injection, makes one of two buttons usable based on the main menu's current section. In
 * MyChallenges only the reading button works, and in ClassmateChallenge only the writing one. Any
 * other section leaves both buttons as they are in the scene.
 */
using Commands;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace MainMenu.Elements.WorldsAndChallenges
{
    public class ReadWriteChallengeChooser : MonoBehaviour
    {
        [SerializeField] private Button goToReadingBtn;
        [SerializeField] private Button goToWritingBtn;

        private MainMenuManager mainMenuManager;
        
        [Inject]
        private void Construct(MainMenuManager mainMenuManager)
        {
            switch (mainMenuManager.CurrentSection)
            {
                case MainMenuSections.MyChallenges:
                    EnableBtn(goToReadingBtn, true);
                    EnableBtn(goToWritingBtn, false);
                    break;
                case MainMenuSections.ClassmateChallenge:
                    EnableBtn(goToReadingBtn, false);
                    EnableBtn(goToWritingBtn, true);
                    break;
            }
        }

        /// <summary>
        /// Clears raycast blocking as well as interactable, so a locked button neither responds nor
        /// catches clicks meant for UI behind it. Each button needs a CanvasGroup on its own
        /// GameObject.
        /// </summary>
        private void EnableBtn(Button btn, bool isEnabled)
        {
            btn.interactable = isEnabled;
            btn.GetComponent<CanvasGroup>().blocksRaycasts = isEnabled;
        }
    }
}
