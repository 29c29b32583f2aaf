/*
 * Starts a challenge in the world editor as one promise chain. The chain blocks the UI and object
 * interaction, applies the first chapter's environment, shows the intro for new challenges,
 * creates the remaining chapter subworlds, shows the general comment, then shows the start
 * tutorial and unblocks. The intro is a series of navigation elements stepped through by a
 * LinearNavControl. Its promise resolves only when Finish is clicked, so the chain waits for the
 * user. Subworld creation is queued as promise factories that run in sequence.
 */
using Commands.PromiseCommands.Interfaces;
using Constants;
using Database;
using Database.Metadata;
using MainMenu.Controllers;
using MainMenu.Views;
using RSG;
using Remote.WebServices.Responses.MixedEntities;
using UI;
using UI.BlockUI;
using UI.Navigation;
using UI.Screenshots;
using UI.Slides.Managers;
using UI.UIElements;
using UnityEngine;
using Utils;
using Worlds.Interfaces;
using Worlds.Models;
using WorldEditing.ChangeTitle;
using WorldEditing.Commands;
using WorldEditing.GameModes.IntroMode;
using Zenject;
using Remote.WebServices.Responses.DataModels;
using System;
using IsoTools;
using SceneObjectManagement;
using System.Collections.Generic;
using Promise = RSG.Promise;
using System.Linq;

namespace WorldEditing.Managers
{
    public class StartChallengeCommand : IPromiseCommand
    {
        private readonly ChallengeCombo currentChallengeCombo;

        private readonly ChallengeInfoController<NewChallengeInfoView> infoController;
        private readonly IWorld world;
        private readonly Worlds.SubWorldRemoteBridge.Factory bridgeFactory;
        private readonly UIShieldManager uiShieldManager;
        private readonly IStateModel stateModel;
        private readonly ShowGeneralCommentCommand genCommentCommand;
        private readonly IWETutorialManager tutorialManager;
        private readonly LinearNavControl.Factory navControlFactory;
        private readonly NavSwitcher<INavElement> navSwitcher;
        private readonly ChangeTitleController changeTitleController;
        private readonly TitleInstructionWindow titleInstructionWindow;
        private readonly IntroModeExplanationController introModeController;
        /// <summary>
        /// introPromise is returned by ShowChallengeIntro and resolved in OnNavFinished; navControl
        /// is created for that intro and destroyed there.
        /// </summary>
        private Promise introPromise;
        private LinearNavControl navControl;

        /// <summary>
        /// The four InjectOptional dependencies may be left null by the container; they are used
        /// only on the intro path, which runs only for challenges in the NEW state.
        /// </summary>
        [Inject]
        public StartChallengeCommand(
            ChallengeCombo currentChallengeCombo,
            IWorld world,
            UIShieldManager uiShieldManager,
            IStateModel stateModel,
            ShowGeneralCommentCommand genCommentCommand,
            LinearNavControl.Factory navControlFactory,
            NavSwitcher<INavElement> navSwitcher,
            Worlds.SubWorldRemoteBridge.Factory bridgeFactory,
            IWETutorialManager tutorialManager,
            [InjectOptional] ChangeTitleController changeTitleController,
            [InjectOptional] TitleInstructionWindow titleInstructionWindow,
            [InjectOptional] ChallengeInfoController<NewChallengeInfoView> infoController,
            [InjectOptional] IntroModeExplanationController introModeController)
        {
            this.infoController = infoController;
            this.currentChallengeCombo = currentChallengeCombo;
            this.world = world;
            this.genCommentCommand = genCommentCommand;
            this.navSwitcher = navSwitcher;
            this.changeTitleController = changeTitleController;
            this.navControlFactory = navControlFactory;
            this.bridgeFactory = bridgeFactory;
            this.titleInstructionWindow = titleInstructionWindow;
            this.uiShieldManager = uiShieldManager;
            this.stateModel = stateModel;
            this.tutorialManager = tutorialManager;
            this.introModeController = introModeController;
        }

        /// <summary>
        /// Yields null when the combo itself is null.
        /// </summary>
        private ChallengeEntity CurrentChallenge => currentChallengeCombo?.Challenge;

        /// <summary>
        /// The environment is applied before the intro, and subworlds are created only after the
        /// intro promise resolves.
        /// </summary>
        public IPromise Execute()
        {
            uiShieldManager.BlockUi();
            stateModel.IsCameraDraggable = false;
            stateModel.CanInteractWithObjects = false;

            return AssignFirstSubworldEnvironment()
            .Then(ShowChallengeIntro)
            .Then(CreateInitialSubWorlds)
            .Then(genCommentCommand.Execute)
            .Then(() =>
                  {
                      tutorialManager.ShowTutorialAtStart();
                      uiShieldManager.UnblockUi();
                      stateModel.CanInteractWithObjects = true;
                  })
            .Catch(ex =>
            {
                Debug.LogException(ex);
                uiShieldManager.UnblockUi();
                stateModel.CanInteractWithObjects = true;
            });
        }

        /// <summary>
        /// Non-NEW challenges skip the intro. Elements are added to the switcher in display order:
        /// info, the optional intro-mode explanation, title change, then title instructions. The
        /// nav control's length is taken from the switcher, and the returned promise stays pending
        /// until OnNavFinished.
        /// </summary>
        private IPromise ShowChallengeIntro()
        {
            if (currentChallengeCombo.UserChallenge.UserChallengeState != UserChallengeStates.NEW)
                return PromiseUtil.Resolve();

            navControl = navControlFactory.Create();
            introPromise = new Promise();
            navSwitcher.AddNext(infoController);

            if (currentChallengeCombo.Challenge.Rules.IntroMode)
                navSwitcher.AddNext(introModeController);

            navSwitcher.AddNext(changeTitleController);
            navSwitcher.AddNext(titleInstructionWindow);

            navControl.NavLength = navSwitcher.MaxNavLength;
            navControl.PosChangedEvent += OnNavPosChanged;
            navControl.FinishClickedEvent += OnNavFinished;
            navControl.Init();
            
            return introPromise;
        }

        /// <summary>
        /// Kills each element added in ShowChallengeIntro, using the same IntroMode check, destroys
        /// the nav control's game object, then resolves introPromise so Execute continues.
        /// </summary>
        private void OnNavFinished(object sender, EventArgs e)
        {
            infoController.Kill();

            if (currentChallengeCombo.Challenge.Rules.IntroMode)
                introModeController.Kill();

            changeTitleController.Kill();
            titleInstructionWindow.Kill();
            UnityEngine.Object.Destroy(navControl.gameObject);
            introPromise.Resolve();
        }

        private void OnNavPosChanged(object sender, int pos)
        {
            // Each page change in the nav control shows the matching element in the switcher.
            navSwitcher.Show(pos);
        }

        /// <summary>
        /// A positive environment id already on the first subworld wins and is reapplied. Otherwise
        /// the first chapter rule's id is stored on that subworld and applied if positive. Example:
        /// stored id 0 and rule id 4 gives 4 stored and applied.
        /// </summary>
        private IPromise AssignFirstSubworldEnvironment()
        {
            var rules = CurrentChallenge.Rules;
            if (rules.ChapterRules == null || rules.ChapterRules.Count == 0)
                return PromiseUtil.Resolve();

            var firstChapterRule = rules.ChapterRules[0];
            var currentEnvironment = world.SubWorlds.First().EnvironmentId;

            if (currentEnvironment > 0)
                return world.ActiveSubWorld.ApplyEnvironment(currentEnvironment);

            var enId = firstChapterRule.EnvironmentId;
            world.SubWorlds.First().EnvironmentId = enId;

            if (enId > 0)
                return world.ActiveSubWorld.ApplyEnvironment(enId);

            return PromiseUtil.Resolve();
        }

        /// <summary>
        /// Runs only when there are fewer subworlds than chapter rules. Example: 1 subworld and 3
        /// rules means saving the renamed first subworld, adding subworlds for rules 1 and 2, then
        /// reloading the active subworld, all in sequence.
        /// </summary>
        private IPromise CreateInitialSubWorlds()
        {
            if (CurrentChallenge.Rules.ChapterRules == null || CurrentChallenge.Rules.ChapterRules.Count == 0)
                return PromiseUtil.Resolve();

            if (world.SubWorlds.Count >= CurrentChallenge.Rules.ChapterRules.Count) //return, challenge was already started
                return PromiseUtil.Resolve();

            //add multiple subworld commands because it all has to be done sequentially.
            var subWorldActions = new List<Func<IPromise>>();

            //name and save first subworld(challenge always starts with just one subworld).
            world.SubWorlds.First().Name = CurrentChallenge.Rules.ChapterRules[0].DefaultName;
            var firstSWBridge = bridgeFactory.Create(world.SubWorlds.First());

            // Wrapped in a lambda so the save runs as the first step of the sequence instead of
            // immediately.
            subWorldActions.Add(() =>
                {
                    return firstSWBridge.Save();
                });

            //create all other subworlds(added immediately as second subworld - fixed in FTUE-376)
            for (var i = world.SubWorlds.Count; i < CurrentChallenge.Rules.ChapterRules.Count; i++)
            {
                var chapterRule = CurrentChallenge.Rules.ChapterRules[i];

                subWorldActions.Add(() =>
                    {
                        var addSubworldPromise = world.AddSubWorld(chapterRule, false, new List<SubWorldModel>() { world.SubWorlds.Last() });

                        // A failed add is logged and turned into a resolved promise, so the
                        // sequence goes on with the next chapter.
                        return addSubworldPromise.Catch(ex => Debug.LogException(ex));
                    });
            }

            //reload starting subworld
            subWorldActions.Add(() =>
                {
                    return world.ReloadActiveSubWorld();
                });

            // Failures of the save or the reload are logged here and not passed on, so Execute's
            // chain still proceeds to the general comment.
            return RSG.Promise.Sequence(subWorldActions).Catch(Debug.LogException);
        }
    }
}
