/*
 * Registers the classmate element: the controller as a singleton and a prefab-backed view factory
 * for each user kind. It adds a custom factory that picks between those view factories by user
 * type. Two block factories are built in sub-containers from their own prefabs. The worlds
 * operation is bound to the guest or regular implementation according to the injected player.
 */
using Installers;
using MainMenu.Commands;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using UI.UIElements.ManagerWorldBlock;
using UI.UIElements.StudentWorldBlock;
using UnityEngine;
using Users.Interfaces;
using Zenject;

namespace MainMenu.Elements.ClassmateElement
{
    public class ClassmateElementInstaller : Installer<ClassmateElementInstaller>
    {
        /// <summary>
        /// Field injection happens before InstallBindings, so the player and settings are available
        /// when the bindings below are chosen.
        /// </summary>
        [Inject] private IPlayer player;
        [Inject] private MainMenuInstaller.Settings settings;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<ClassmateElementController>().AsSingle();
            Container.BindFactory<IStudent, ClassmateViewStudent, ClassmateViewStudent.Factory>()
                .FromComponentInNewPrefab(settings.ClassmateViewStudentPrefab);
            Container.BindFactory<IManager, ClassmateViewManager, ClassmateViewManager.Factory>()
                .FromComponentInNewPrefab(settings.ClassmateViewManagerPrefab);
            // Requests for a ClassmateViewBase go through ClassmateViewCustomFactory, which
            // delegates to one of the two typed factories above.
            Container.BindFactory<IUser, ClassmateViewBase, ClassmateViewFactory>()
                .FromFactory<ClassmateViewCustomFactory>();
            Container.BindFactory<WorldEntity, ManagerWorldBlockController, ManagerWorldBlockController.Factory>()
                .FromSubContainerResolve().ByNewContextPrefab<ManagerWorldBlockInstaller>(settings
                    .ManagerWorldBlockPrefab);
            Container
                .BindFactory<ChallengeCombo, StudentChallengeBlockController, StudentChallengeBlockController.Factory>()
                .FromSubContainerResolve()
                .ByNewContextPrefab<StudentChallengeBlockInstaller>(settings.SingleChallenge);


            if (player is Guest.Service.GuestUser)
            {
                // IfNotBound keeps any IGetWorldsOperation binding that already exists in the
                // container.
                Container.Bind<Remote.WebServices.Operations.IGetWorldsOperation>()
                    .To<Remote.WebServices.Operations.GuestGetWorldsOperation>().AsSingle()
                    .IfNotBound();
            }
            else
            {
                Container.Bind<Remote.WebServices.Operations.IGetWorldsOperation>()
                    .To<Remote.WebServices.Operations.GetWorldsOperation>().AsSingle()
                    .IfNotBound();
            }
        }
    }
}
