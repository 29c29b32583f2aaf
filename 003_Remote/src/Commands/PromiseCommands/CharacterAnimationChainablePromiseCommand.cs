/*
 * Runs an animation action while holding the animator bool "IsTriggeredAction" true. It delegates
 * the trigger and the wait to a new `AnimationChainablePromiseCommand`, then clears the bool and
 * resolves its own promise. `Execute` is virtual and `animator` is protected, so subclasses can
 * extend the run. The promise is made in the constructor, so each instance covers one run.
 */
using Commands.PromiseCommands.Interfaces;
using RSG;
using UnityEngine;
using Utils;
using Zenject;

namespace Commands.PromiseCommands
{
    public class CharacterAnimationChainablePromiseCommand : IChainablePromiseCommand
    {
        string actionId;
        protected Animator animator;
        Promise promise;
        AsyncProcessor asyncProcessor;

        public CharacterAnimationChainablePromiseCommand(string actionId, Animator animator,
                                                         AsyncProcessor asyncProcessor)
        {
            this.actionId = actionId; this.animator = animator;
            this.asyncProcessor = asyncProcessor;
            promise = new Promise();
        }

        public virtual IPromise Execute()
        {
            // The bool is set before the inner trigger fires, so the animator already sees it on
            // the same frame.
            animator.SetBool("IsTriggeredAction", true);
            // The inner command is built directly, not through its factory, and reuses this
            // command's action id, animator and processor.
            AnimationChainablePromiseCommand command = new AnimationChainablePromiseCommand(actionId, animator, asyncProcessor);
            // If the inner promise rejects, the exception is only logged. `AnimationComplete` does
            // not run then, so the bool stays true and the returned promise stays pending.
            command.Execute().Done(AnimationComplete, Debug.LogException);
            return promise;
        }

        private void AnimationComplete()
        {
            animator.SetBool("IsTriggeredAction", false);
            promise.Resolve();
        }

        public class Factory : PlaceholderFactory<string, Animator, CharacterAnimationChainablePromiseCommand>
        {
            public Factory() : base()
            {
            }
        }
    }
}
