/*
 * Refreshes cached user data in a fixed order. It fetches classrooms with the argument true, then
 * clears the challenge caches, then runs the player's `RefreshCache`. The returned promise follows
 * that last refresh, and a failure at any step is logged by the final `Catch`.
 */
using Commands.PromiseCommands.Interfaces;
using Database.Rules;
using RSG;
using UnityEngine;
using Users.Interfaces;
using Zenject;

namespace Commands.PromiseCommands
{
    public class RefreshCacheCommand : IPromiseCommand
    {
        readonly IChallengeManager challengeManager;
        readonly IClassroomManager classroomManager;
        readonly IPlayer playerController;

        [Inject]
        public RefreshCacheCommand(IPlayer playerController, IChallengeManager challengeManager, IClassroomManager classroomManager)
        {
            this.playerController = playerController;
            this.challengeManager = challengeManager;
            this.classroomManager = classroomManager;
        }

        public IPromise Execute()
        {
            return classroomManager.GetMyClassrooms(true)
                                   .Then(classroom =>
                                   {
                                       // The classroom result is not used. The challenge caches
                                       // are cleared only after the classroom fetch succeeds, and
                                       // right before the player refresh.
                                       challengeManager.ClearCaches();
                                       return playerController.RefreshCache();
                                   }).Catch(Debug.LogException);
        }
    }
}
