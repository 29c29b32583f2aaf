/*
 * A promise command contract that also carries a settable list of validation results.
 */
using System.Collections.Generic;
using Commands.PromiseCommands.Interfaces;
using Database.Rules.Prerequisites;

namespace WorldEditing.Commands
{
    public interface ISendToTeacherCommand : IPromiseCommand
    {
        IList<ValidationResult> ValidationErrors { get; set; }
    }
}
