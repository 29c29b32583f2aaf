/*
 * A marker interface that adds no members to IPromiseCommand.
 */
using Commands.PromiseCommands.Interfaces;

namespace WorldEditing.Commands
{
    public interface ISaveWorldCommand : IPromiseCommand
    {
    }
}
