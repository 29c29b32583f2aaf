/*
 * Builds the play mode scene container from values handed over by the scene that loaded it: an
 * optional challenge combo, world model, revision state and deep link, alongside the player and
 * classroom cache. Missing optional values get fallbacks, namely a blank challenge combo from a
 * factory and a fresh WorldModel. The injected revision state then picks between the normal play
 * mode manager and the revision mode installer, and teacher correction is added only when a
 * classroom's manager opens another student's challenge. UI factories for titles, bubbles, island
 * jumper buttons and the movement indicator are bound first.
 */
using System;
using Character;
using Character.View;
using Database;
using Database.Metadata;
using Database.Rules;
using Isometric.IsoOrientation.OrientationBehavior.FlipColliders;
using TriggerSystem.BarkBubbles.ConclusionBubble;
using TriggerSystem.BarkBubbles.IntroductionBubble;
using TriggerSystem.BarkBubbles.PlayBarkBubble;
using UI;
using PlayMode;
using PlayMode.Commands;
using PlayMode.IslandJumper;
using PlayMode.MovementIndicator;
using PlayMode.RevisionMode;
using PlayMode.UI;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using TriggerSystem.BarkBubbles;
using TurnManagement;
using UI.Slides;
using UnityEngine;
using UnityEngine.EventSystems;
using Users.Interfaces;
using WorldObject;
using Zenject;
using Object = UnityEngine.Object;
using Com.LuisPedroFonseca.ProCamera2D;
using PlayMode.WorldTitle;
using Worlds.Interfaces;
using Worlds.Models;
using Vector2 = UnityEngine.Vector2;
using UI.UIElements;
using Math = System.Math;

namespace Installers
{
    public class PlayModeInstaller : MonoInstaller
    {
        /// <summary>
        /// Assigned in the inspector; it is bound under the id CameraCanvas and InstallUI parents
        /// movement indicators under its transform, so it must be set before InstallBindings runs.
        /// </summary>
        [SerializeField]                 private Canvas      playmodeCameraCanvas;
        [Inject(Optional = true)]        private readonly string               mainMenuDeepLink;
        [Inject(Optional = true)]        private readonly PlayModeState       revisionMode;
        /// <summary>
        /// Stays null when the loading scene passes no combo, which both triggers the blank
        /// fallback and keeps teacher correction off.
        /// </summary>
        [InjectOptional]                 private ChallengeCombo   loadedChallengeCombo;
        [InjectOptional]                 private IWorldModel      loadedWorldModel;
        [Inject]                         private IPlayer          player;
        [Inject]                         private Settings         settings;
        [Inject]                         private Users.ClassroomCache   classroomCache;

        public override void InstallBindings()
        {
            InstallWorldObjects();
            InstallUI();
            
            Container.BindInstance(playmodeCameraCanvas).WithId("CameraCanvas");
            // Lets consumers inject a bool with the id IsPlayMode to learn they run in play mode.
            Container.BindInstance(true).WithId("IsPlayMode");

            // IfNotBound keeps any PlayModeState binding already present in this container.
            Container.Bind<PlayModeState>().FromInstance(revisionMode).AsCached().IfNotBound();
            
            // A null or empty deep link adds no binding, so the MainMenuDeepLink id resolves only
            // when a link was passed in.
            if (!string.IsNullOrEmpty(mainMenuDeepLink))
            {
                Container.Bind<string>().WithId("MainMenuDeepLink").FromInstance(mainMenuDeepLink).AsCached();
            }
            
            if (loadedChallengeCombo == null)
            {
                Container.Bind<ChallengeCombo>().FromFactory<BlankChallengeComboFactory>().AsSingle();
            }
            
            Container.BindInterfacesAndSelfTo<PlayModeStateModel>().AsSingle();
            Container.BindInterfacesAndSelfTo<TurnManager>().AsSingle();
            Container.Bind<IUIManager>().To<UIManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<PlayModeTriggerManager>().AsSingle().NonLazy();

            // Searches the context's children, inactive ones included because of the true
            // argument, for the pan-and-zoom component.
            Container.Bind<ProCamera2DPanAndZoom>().FromComponentInChildren(true);
            
            Container.BindFactory<IsoTools.IsoObject, IFlipColliders, FlipCollidersFactory>()
                .To<BaseFlipColliders>();
            
            Container.Bind<MetadataManager>().AsSingle();

            Container.Bind<PlayModeTitleManager>().AsSingle();
            // Only PlayModeStartTitle receives this character view; other requesters do not match
            // this binding.
            Container.Bind<CharacterView>().FromSubContainerResolve().ByInstaller<CharacterViewInstaller>()
                .WhenInjectedInto<PlayModeStartTitle>();
            
            // Commands
            Container.Bind<GoToMainMenuCommand>().AsTransient();
            Container.Bind<UpdateUserChallengeCommand>().AsTransient();


            // Worked case: a manager with id 7 opens a combo whose StudentID is 12 while the
            // current classroom's manager id is 7, so correction is installed; with a null combo
            // or a StudentID of 7 the short-circuit stops before reading UserChallenge or the
            // classroom.
            if (player.IsManager && loadedChallengeCombo != null &&
                loadedChallengeCombo.UserChallenge.StudentID != player.ID &&
                classroomCache.CurrentClassroom.Manager.ID == player.ID)
            {
                Container.Install<TeacherCorrectionInstaller>();
            }

            // Any value other than Normal or Revision throws and aborts the install.
            switch (revisionMode)
            {
                case PlayModeState.Normal:
                    Container.BindInterfacesAndSelfTo<PlayModeManager>().AsSingle().NonLazy();
                    
                    Container.Bind<FinishPlayModeCommand>().AsTransient();
                    break;
                case PlayModeState.Revision:
                    Container.Install<RevisionModeInstaller>();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            Container.Install<GameSceneInstaller>();
            
            // A world model handed in by the loading scene is used as is; otherwise a new
            // WorldModel is bound.
            if (loadedWorldModel == null)
            {
                Container.Bind<IWorldModel>().To<WorldModel>().AsSingle();
            }
        }

        private void InstallUI()
        {
            Container.BindFactory<string, string, PlayModeSmallTitle, PlayModeSmallTitle.Factory>()
                .FromComponentInNewPrefab(settings.WorldTitleSmall);
            
            Container.BindFactory<string, string, PlayableCharacterMetadata, PlayModeStartTitle, PlayModeStartTitle.Factory>()
                .FromComponentInNewPrefab(settings.WorldTitleStart);
            
            
            // This factory and PlayBarkBubbleFactory take the same arguments but are separate
            // types; this one delegates creation to PlayModeBubbleCustomFactory, while the other
            // instantiates the PlayModeBubble prefab with its own installer.
            Container
                .BindFactory<PlayBubbleStyle, TextEntry, IPlayBubble, PlayModeBubbleFactory>()
                .FromFactory<PlayModeBubbleCustomFactory>();
            
            Container.BindFactory<ISubworldButtonModel, bool, IslandJumperBtn, IslandJumperBtn.Factory>()
                .FromComponentInNewPrefab(settings.IslandJumperBtnPrefab);
            
            // Every indicator is created under the camera canvas transform, so it lives in that
            // canvas.
            Container.BindFactory<MovementApprovedIndicator, MovementApprovedIndicator.Factory>()
                .FromComponentInNewPrefab(settings.MovementApprovedPrefab).UnderTransform(playmodeCameraCanvas.transform);
            
            
            Container.BindFactory<PlayBubbleStyle, TextEntry, IPlayBubble, PlayBarkBubbleFactory>()
                .FromSubContainerResolve()
                .ByNewPrefabInstaller<PlayBarkBubbleInstaller>(settings.PlayModeBubble);
            
            // Introduction and conclusion bubbles each come from a fresh copy of their prefab, set
            // up by its own installer, which receives the TextEntry passed to Create.
            Container.BindFactory<TextEntry, IPlayBubble, IntroductionBubbleView.Factory>()
                .FromSubContainerResolve()
                .ByNewPrefabInstaller<IntroductionBubbleInstaller>(settings.introductionBubbleView);
            
            Container.BindFactory<TextEntry, IPlayBubble, ConclusionBubbleView.Factory>()
                .FromSubContainerResolve()
                .ByNewPrefabInstaller<ConclusionBubbleInstaller>(settings.conclusionBubbleView);
        }

        private void InstallWorldObjects()
        {
            // Transient, so each request for a depth reorder command gets a new instance.
            Container.Bind<ReorganizeDepthCommand>().AsTransient();
        }

        /// <summary>
        /// Filled in the inspector; InstallUI reads the bubble views, title prefabs, island jumper
        /// and movement indicator prefabs, and the remaining fields are not read in this file.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public ConclusionBubbleView conclusionBubbleView;
            public GameObject Feeler;
            public IntroductionBubbleView introductionBubbleView;
            public PlayBarkBubbleView PlayModeBubble;
            public GameObject RevisionBubbleButtonPanel;
            public TeacherCommentPopup TeacherCommentPopup;
            public GameObject WorldTitleSmall;
            public GameObject WorldTitleStart;
            public GameObject IslandJumperBtnPrefab;
            public GameObject MovementApprovedPrefab;
        }
    }
}
