/*
 * Registers the portfolio's controller and model as single instances, so the controller and view
 * share one PortfolioModel. It also sets up prefab-based factories for the view and its blocks,
 * and declares the two signals that the blocks fire and the controller subscribes to.
 */
using Installers;
using MainMenu.Elements.Portfolio.Components;
using MainMenu.Signals;
using Remote.WebServices.Responses.MixedEntities;
using Zenject;

namespace MainMenu.Elements.Portfolio
{
    public class PortfolioInstaller : Installer<PortfolioInstaller>
    {
        [Inject] private MainMenuInstaller.Settings settings;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<PortfolioController>().AsSingle();
            Container.BindInterfacesAndSelfTo<PortfolioModel>().AsSingle();

            Container.BindFactory<PortfolioView, PortfolioView.Factory>()
                .FromComponentInNewPrefab(settings.portfolioPrefab);
            Container.BindFactory<ChallengeCombo, PortfolioChallengeBlock, PortfolioChallengeBlock.Factory>()
                .FromComponentInNewPrefab(settings.portfolioChallengeBlockPrefab);

            Container.DeclareSignal<OpenPlayModeSignal>();
            Container.DeclareSignal<RemoveFromPortfolioSignal>();
        }
    }
}
