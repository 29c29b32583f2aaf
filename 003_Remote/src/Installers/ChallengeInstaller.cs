/*
 * Registers the challenge feature's dependencies in a Zenject container. InstallBindings first
 * picks the challenge provider and manager implementations from the runtime type of the injected
 * player. It then adds bindings shared by every player type: the validator, the combo factories,
 * the word-count and intro/conclusion prerequisites, and prefab-backed factories for the challenge
 * info view, comment popups and validation feedback window. The prefabs come from the injected
 * Settings, so Settings must be resolvable before this installer runs.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MainMenu.Controllers;
using MainMenu.Elements;
using MainMenu.Views;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using Utils;
using Users;
using Users.Interfaces;
using Database.Rules;
using Database.Rules.Prerequisites;
using Demo;
using Demo.Service;
using Guest.Installer;
using Guest.Service;
using UI.UIElements;
using UI.UIElements.Popup;
using UnityEngine;
using Zenject;
using WorldEditing.Components;
using WorldEditing.UIElements;
using WorldEditing.UIElements.ValidationFeedback;
using Object = UnityEngine.Object;

namespace Installers
{
    public class ChallengeInstaller : MonoInstaller
    {
        /// <summary>
        /// Prefab references assigned in the inspector and used as sources for the factory bindings
        /// in InstallBindings.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public GameObject ChallengeInfoPrefab;
            public GameObject TeacherComment;
            public GameObject TitleMultipleTextsPopup;
            
            public GameObject ValidationFeedbackBlock;
            public GameObject ValidationFeedbackWindow;

        }

        [Inject]
        private DemoManager demoManager;
        
        [Inject]
        private IPlayer player;
        
        [Inject]
        private Settings settings;

        public override void InstallBindings()
        {
            // Cases are tried top to bottom, so DemoStudent is matched before Student. A player of
            // any other type gets no provider or manager binding from this switch.
            switch (player)
            {
                case DemoStudent _:
                    Container.Bind<IChallengeProvider>().To<DemoChallengeProvider>().AsSingle();
                    Container.Bind<IChallengeManager>().To<DemoChallengeManager>().AsSingle();
                    
                    break;
                
                case Student _:
                case Manager _:
                    Container.Bind<IChallengeManager>().To<ChallengeManager>().AsSingle();
                    Container.Bind<IChallengeProvider>().To<ChallengeProvider>().AsSingle();
                    break;
                
                // Guest players hand extra bindings to GuestChallengeInstaller and bind the
                // standard ChallengeProvider here.
                case GuestUser _:
                    GuestChallengeInstaller.Install(Container);
                    
                    Container.Bind<IChallengeProvider>().To<ChallengeProvider>().AsSingle();
                    break;
            }
            
            Container.Bind<ChallengeValidator>().AsSingle();
            
            Container.BindFactory<ChallengeEntity, UserChallengeEntity, ChallengeCombo, ChallengeCombo.Factory>();
            
            Container.BindFactory<IStudent, IEnumerable<ChallengeEntity>, IEnumerable<ChallengeCombo>, ChallengeCombosFactory>()
                .FromFactory<CustomChallengeCombosFactory>();
            
            // Each line adds another IPrerequisite binding. Zenject collects all of them when a
            // list of IPrerequisite is injected, and AsTransient gives every consumer fresh
            // instances.
            Container.Bind<IPrerequisite>().To<MinimumWords>().AsTransient();
            Container.Bind<IPrerequisite>().To<MaximumWords>().AsTransient();
            Container.Bind<IPrerequisite>().To<IntroTextExists>().AsTransient();
            Container.Bind<IPrerequisite>().To<IntroTextMinWords>().AsTransient();
            Container.Bind<IPrerequisite>().To<IntroTextMaxWords>().AsTransient();
            Container.Bind<IPrerequisite>().To<ConclusionTextExists>().AsTransient();
            Container.Bind<IPrerequisite>().To<ConclusionTextMinWords>().AsTransient();
            Container.Bind<IPrerequisite>().To<ConclusionTextMaxWords>().AsTransient();
            
            Container.BindFactory<ChallengeInfoView, ChallengeInfoView.Factory<ChallengeInfoView>>().FromComponentInNewPrefab(settings.ChallengeInfoPrefab);
            // Binding both types to one AsSingle target makes the controller and its
            // IMainMenuElement registration the same instance.
            Container.Bind(typeof(ChallengeInfoController<ChallengeInfoView>), typeof(IMainMenuElement)).To<ChallengeInfoController<ChallengeInfoView>>().AsSingle();
            Container.Bind<ChallengeDescriptionController>().AsSingle();
            
            // Each Create call instantiates a fresh copy of the prefab and returns its
            // TitleMultipleTextsPopup component, with the new GameObject renamed to
            // TitleMultipleTextsPopup.
            Container.BindFactory<string, List<CommentEntity>, TitleMultipleTextsPopup, TitleMultipleTextsPopup.Factory>()
                     .FromComponentInNewPrefab(settings.TitleMultipleTextsPopup).WithGameObjectName("TitleMultipleTextsPopup");
            Container.BindFactory<string, string, TeacherCommentTextBox, TeacherCommentTextBox.Factory>()
                     .FromComponentInNewPrefab(settings.TeacherComment).WithGameObjectName("TeacherComment");

            // Each Create builds a new sub-container from the feedback window prefab and installs
            // ValidationFeedbackInstaller into it. It then resolves IValidationFeedbackWindow from
            // there, passing the validation results as the factory argument.
            Container.BindFactory<IList<ValidationResult>, IValidationFeedbackWindow, ValidationFeedbackController.Factory>()
                     .FromSubContainerResolve().ByNewContextPrefab<ValidationFeedbackInstaller>(settings.ValidationFeedbackWindow);
        }
    }
}
