/*
 * Binds the list controller as a single instance. Each challenge block gets its own sub-container
 * from the SingleChallenge prefab, installed by StudentChallengeBlockInstaller with the combo. The
 * view factory takes the sorted combo list.
 */
using System.Collections.Generic;
using Installers;
using Remote.WebServices.Responses.MixedEntities;
using UI.UIElements.StudentWorldBlock;
using Zenject;

namespace MainMenu.Elements.WorldsAndChallenges
{
    public class WorldsAndChallengesInstaller : Installer<WorldsAndChallengesInstaller>
    {
        [Inject] private MainMenuInstaller.Settings settings;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<WorldsAndChallengesController>().AsSingle();

            Container.BindFactory<ChallengeCombo, StudentChallengeBlockController,
                    StudentChallengeBlockController.Factory>()
                .FromSubContainerResolve()
                .ByNewContextPrefab<StudentChallengeBlockInstaller>(settings.SingleChallenge);

            Container.BindFactory<IList<ChallengeCombo>, WorldsAndChallengesView, WorldsAndChallengesView.Factory>()
                .FromComponentInNewPrefab(settings.WorldsAndChallenges);
        }
    }
}
