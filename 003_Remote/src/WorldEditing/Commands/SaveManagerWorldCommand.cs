/*
 * Saves the world through the save operation and then refreshes the cache, building a fresh save
 * entity each time.
 */
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using Commands.PromiseCommands;
using Commands.PromiseCommands.Interfaces;
using Zenject;

namespace WorldEditing.Commands
{
    public class SaveManagerWorldCommand : ISaveWorldCommand
    {
        private readonly SaveEntity.Factory saveFactory;
        private readonly ISaveOperation saveOperation;
        private readonly RefreshCacheCommand refreshCacheCommand;

        public SaveManagerWorldCommand(SaveEntity.Factory saveFactory, ISaveOperation saveOperation,
            RefreshCacheCommand refreshCacheCommand)
        {
            this.saveFactory = saveFactory;
            this.saveOperation = saveOperation;
            this.refreshCacheCommand = refreshCacheCommand;
        }

        public IPromise Execute()
        {
            // The entity is created at call time, so it holds the state as it is when Execute
            // runs.
            saveOperation.SaveEntity = saveFactory.Create();
            // The returned promise settles only after the cache refresh, not just after the send.
            return saveOperation.Send().Then(save => refreshCacheCommand.Execute());
        }

    }
}
