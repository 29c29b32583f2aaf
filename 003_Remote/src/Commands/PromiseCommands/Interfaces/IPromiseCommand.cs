/*
 * Promise-returning command contracts, one untyped and one resolving a T.
 */
using RSG;

namespace Commands.PromiseCommands.Interfaces
{
	public interface IPromiseCommand
	{
		IPromise Execute();
	}

	public interface IPromiseCommand<T>
	{
		IPromise<T> Execute();
	}
}
