/*
 * Button that returns from play to the world-edit scene. It hides itself when the world is not the
 * player's or the challenge is waiting for validation, completed or failed.
 */
using Database.Rules;
using PlayMode;
using Remote.WebServices.Responses.MixedEntities;
using SceneChange;
using UnityEngine;
using UnityEngine.EventSystems;
using Users.Interfaces;
using Worlds.Interfaces;
using Zenject;

namespace PlayMode.UI
{
    public class GoToWorldEditWorldButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] public GameScene SceneId;
        
        private IChallengeProvider challengeProvider;
        private SceneChangeManager sceneChangeManager;
        private IWorldModel worldModel;

        [Inject]
        public void Construct(SceneChangeManager sceneChangeManager, IWorldModel worldModel, IChallengeProvider challengeProvider, IPlayModeManager playModeManager, ChallengeCombo challengeCombo)
        {
            this.sceneChangeManager = sceneChangeManager;
            this.challengeProvider = challengeProvider;
            this.worldModel = worldModel;
            Constants.UserChallengeStates userChallengeState = challengeCombo.UserChallenge.UserChallengeState;
            // For example, the player's own world in IN_PROGRESS or NEED_REVISION keeps the button
            // visible.
            if (!playModeManager.IsPlayersWorld
                || userChallengeState == Constants.UserChallengeStates.WAITING_FOR_VALIDATION
                || userChallengeState == Constants.UserChallengeStates.COMPLETED
                || userChallengeState == Constants.UserChallengeStates.FAILED)
            {
                gameObject.SetActive(false);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Visibility was checked against the injected combo, but the scene receives the
            // provider's current combo together with the world model.
            sceneChangeManager.ChangeScene<IWorldModel, ChallengeCombo>(SceneId, worldModel, challengeProvider.CurrentChallengeCombo, true);
        }
    }
}
