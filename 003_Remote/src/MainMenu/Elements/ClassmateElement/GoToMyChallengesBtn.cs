/*
 * Button that jumps to the worlds and challenges screen by running the main-menu deep link command
 * on click.
 */
using Demo;
using MainMenu.Commands;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace MainMenu.Elements.ClassmateElement
{
    public class GoToMyChallengesBtn : MonoBehaviour,  IPointerClickHandler
    {
        MainMenuDeepLinkCommand deepLinkCommand;

        [Inject]
        void Construct(MainMenuDeepLinkCommand deepLinkCommand)
        {
            this.deepLinkCommand = deepLinkCommand;
        }
        
        public void OnPointerClick (PointerEventData eventData)
        {
            // Must match an element's DeepLinkTag, or Execute throws ArgumentException.
            deepLinkCommand.DeepLink = "WorldsAndChallenges";
            deepLinkCommand.Execute();
        }
    }
}
