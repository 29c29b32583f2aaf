/*
 * Gathers eight settings objects for player creation, the main flow, challenges, the main menu,
 * tutorials, login, classroom choice and the demo onto one Unity asset, and binds each as an
 * instance in the Zenject container. Every field has its own type, so each binding answers
 * injections of that type only.
 */
using Installers.ScriptableObjectInstallers;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Installers.ScriptableObjects
{
    [UsedImplicitly]
    [CreateAssetMenu(fileName = "MainSettingsInstaller", menuName = "Installers/MainSettingsInstaller")]
    public class MainSettingsInstaller : ScriptableObjectInstaller<MainSettingsInstaller>
    {
        public TutorialInstaller.BasicSettings BaseTutorialSettings;
        public ChallengeInstaller.Settings ChallengeSettings;
        public ChooseClassroomPopupInstaller.Settings ChooseClassroomPopupSettings;
        public Demo.Installer.DemoInstaller.Settings DemoInstallerSettings;
        public LoginScreenInstaller.Settings loginSettings;
        public MainMenuInstaller.Settings MainMenuSettings;
        public MainInstaller.Settings MainSettings;
        public PlayerCreationInstaller.Settings PlayerCreationSettings;

        /// <summary>
        /// The bind order here differs from the field order but has no effect, since each call
        /// registers a different type. A field added above is not injectable until it also gets a
        /// BindInstance call here.
        /// </summary>
        public override void InstallBindings()
        {
            Container.BindInstance(PlayerCreationSettings);
            Container.BindInstance(MainSettings);
            Container.BindInstance(ChallengeSettings);
            Container.BindInstance(MainMenuSettings);
            Container.BindInstance(BaseTutorialSettings);
            Container.BindInstance(loginSettings);
            Container.BindInstance(ChooseClassroomPopupSettings);
            Container.BindInstance(DemoInstallerSettings);
        }
    }
}
