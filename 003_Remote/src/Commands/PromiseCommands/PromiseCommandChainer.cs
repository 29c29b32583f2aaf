/*
 * Runs chainable promise commands one after another. The first added command executes at once, and
 * each later one starts only after the previous promise settles.
 */
using Commands.PromiseCommands.Interfaces;
using RSG;
using UnityEngine;

namespace Commands.PromiseCommands
{
    public class PromiseCommandChainer
    {
        IPromise lastPromise;

        public PromiseCommandChainer()
        {
        }

        public void Add(IChainablePromiseCommand command)
        {
            if (lastPromise == null)
            {
                lastPromise = command.Execute();
                return;
            }
            
            // `Execute` is passed as a method group, so the command starts when the previous
            // promise resolves, not when it is added. Errors are logged at each link.
            lastPromise = lastPromise.Then(command.Execute).Catch(Debug.LogException);
        }
    }
}
