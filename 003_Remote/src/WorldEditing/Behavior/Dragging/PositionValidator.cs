/*
 * Checks drop positions for decorations and NPCs by passing the injected IsoObject to the injected
 * validation commands and running them. The conflict list comes from the drop command's state
 * after the last run, so IsValidPosition must be called before ConflictList is read.
 */
using System.Linq;
using IsoTools;
using System.Collections.Generic;
using WorldEditing.Commands;
using WorldObject;
using Zenject;

namespace WorldEditing.Behavior.Dragging
{
    /// <summary>
    /// Encapsulates logic to validate if a position of an object is valid.
    /// It's used for decoration pieces and npcs.
    /// </summary>
    public class PositionValidator : IPositionValidator
    {
        private readonly IsoObject isoObject;
        private readonly ValidateNpcReceiverCommand validateNpcCommand;
        private readonly ValidateDropAreaCommand validDropCommand;

        [Inject]
        public PositionValidator(ValidateDropAreaCommand validDropCommand,
            ValidateNpcReceiverCommand validateNpcCommand, IsoObject isoObject)
        {
            this.validDropCommand = validDropCommand;
            this.validateNpcCommand = validateNpcCommand;
            this.isoObject = isoObject;
        }

        public bool IsValidPosition()
        {
            // The command reads its source from this property, so it must be set before Execute.
            validDropCommand.SourceIsoObjectInstance = isoObject;
            return validDropCommand.Execute();
        }

        /// <summary>
        /// Builds a new list on each read, mapping each conflicting object to its IsoMetadata world
        /// object when it has one, or else to its own IIsoBaseObject component.
        /// </summary>
        public IList<IIsoBaseObject> ConflictList =>
            validDropCommand.ConflictObList.Select(x =>
            {
                var isoMetadata = x.GetComponent<IsoMetadata>();
                return isoMetadata != null ? isoMetadata.WorldObject : x.GetComponent<IIsoBaseObject>();
            }).ToList();

        public bool IsValidNpcReceiver()
        {
            // Like the drop check, the command is given its target before it runs.
            validateNpcCommand.NpcGameObject = isoObject.gameObject;
            return validateNpcCommand.Execute();
        }
    }
}
