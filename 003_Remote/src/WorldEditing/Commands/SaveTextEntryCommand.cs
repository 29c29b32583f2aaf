/*
 * Uploads one text entry and writes the IDs the server returns back into the local entry and its
 * revisions.
 */
using Commands.PromiseCommands.Interfaces;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using RSG;
using Zenject;

namespace WorldEditing.Commands
{
    public class SaveTextEntryCommand : ISaveTextEntryCommand
    {
        private readonly PostTextEntryOperation postTextEntryOperation;
        private readonly PutTextEntryOperation putTextEntryOperation;
        private readonly TextEntry textEntry;

        public SaveTextEntryCommand(PutTextEntryOperation putTextEntryOperation,
            PostTextEntryOperation postTextEntryOperation, TextEntry textEntry)
        {
            this.putTextEntryOperation = putTextEntryOperation;
            this.textEntry = textEntry;
            this.postTextEntryOperation = postTextEntryOperation;
        }

        public IPromise Execute()
        {
            // A nonzero ID selects the post operation and an ID of 0 selects the put operation.
            IUploadTextEntryOperation operation = textEntry.ID != 0
                ? postTextEntryOperation
                : putTextEntryOperation;

            operation.TextEntry = textEntry;
            return operation.Send().Then(entry =>
            {
                // IDs are copied back so that later saves of the same entry carry them.
                textEntry.ID = entry.ID;
                // Revision IDs are matched by index, so the response is expected to list revisions
                // in the same order as the local entry.
                for (int i = 0; i < textEntry.Revisions.Count; i++)
                {
                    textEntry.Revisions[i].ID = entry.Revisions[i].ID;
                }
            });
        }

        /// <summary>
        /// Zenject factory that makes a save command for the text entry given to Create.
        /// </summary>
        public class Factory : PlaceholderFactory<TextEntry, ISaveTextEntryCommand>
        {
        }

        public class ConcreteFactory : IFactory<TextEntry, SaveTextEntryCommand>
        {
            private readonly DiContainer container;

            public ConcreteFactory(DiContainer container)
            {
                this.container = container;
            }

            public SaveTextEntryCommand Create(TextEntry param1)
            {
                // The entry is passed as an extra argument, so the container fills the TextEntry
                // parameter with it and injects the two operations.
                return container.Instantiate<SaveTextEntryCommand>(new[] { param1 });
            }
        }
    }
}
