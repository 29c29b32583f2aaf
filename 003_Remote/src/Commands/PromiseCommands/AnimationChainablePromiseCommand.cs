/*
 * Fires an animator trigger and returns a promise that resolves once the triggered state is about
 * 90% played. A coroutine on the `AsyncProcessor` does the waiting. The promise is created in the
 * constructor, so each instance serves a single run. The factory supplies the action id and
 * animator, and the container provides the processor.
 */
using RSG;
using System.Collections;
using UnityEngine;
using Utils;
using Zenject;
using Commands.PromiseCommands.Interfaces;

namespace Commands.PromiseCommands
{
    public class AnimationChainablePromiseCommand : IChainablePromiseCommand
    {
        string actionId;
        Animator animator;
        Promise promise;
        AsyncProcessor asyncProcessor;

        public AnimationChainablePromiseCommand(string actionId, Animator animator, AsyncProcessor asyncProcessor)
        {
            this.actionId = actionId; this.animator = animator;
            this.asyncProcessor = asyncProcessor;
            promise = new Promise();
        }

        public IPromise Execute()
        {
            animator.SetTrigger(actionId);
            asyncProcessor.StartCoroutine(animationComplete());
            return promise;

        }

        private IEnumerator animationComplete()
        {
            // The wait until end of frame gives the animator a frame to see the trigger before any
            // polling starts.
            yield return new WaitForEndOfFrame();
            // A trigger reads true until the animator consumes it. This loop waits for that, and
            // for layer 0 to finish any transition, so the next check reads the new state.
            while (animator.GetBool(actionId) || animator.IsInTransition(0))
            {
                yield return null;
            }
            // `normalizedTime` counts whole plays of the state. For example, 0.5 keeps waiting,
            // while 0.95, or 1.2 for a looping state, resolves the promise.
            while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 0.9f)
            {
                yield return null;
            }
            promise.Resolve();
        }

        public class Factory : PlaceholderFactory<string, Animator, AnimationChainablePromiseCommand>
        {
            public Factory() : base()
            {
            }
        }
    }
}
