/*
 * Command whose Execute returns a promise, so runs can be chained.
 */
using RSG;

namespace Commands.PromiseCommands.Interfaces
{
	public interface IChainablePromiseCommand
	{
		IPromise Execute();
	}
}
