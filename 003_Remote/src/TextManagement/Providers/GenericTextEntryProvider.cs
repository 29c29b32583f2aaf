/*
 * Exposes the text entry of one world object by looking it up in the entry manager on every
 * access, matching on the object's instance ID only.
 */
using Remote.WebServices.Responses.DataModels;
using WorldObject.Base;

namespace TextManagement.Providers
{
    public class GenericTextEntryProvider : ITextEntryProvider
    {
        private readonly ITextEntryManager textEntryManager;
        private readonly WorldObjectModel worldObjectModel;

        public GenericTextEntryProvider(ITextEntryManager textEntryManager, WorldObjectModel worldObjectModel)
        {
            this.textEntryManager = textEntryManager;
            this.worldObjectModel = worldObjectModel;
        }

        /// <summary>
        /// The result is not cached, so it reflects the manager's current list and is null when no
        /// entry has this instance ID.
        /// </summary>
        public TextEntry TextEntry => textEntryManager.GetEntry(worldObjectModel.InstanceId);
    }
}
