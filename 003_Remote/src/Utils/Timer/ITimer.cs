/*
 * Contract for promise-based waits: a delay, a physics step, the end of a frame, or a predicate
 * over elapsed seconds, plus cancelling a pending wait.
 */
using System;
using RSG;

namespace Utils.Timer
{
    public interface ITimer
    {
        IPromise WaitFor(float seconds);
        IPromise WaitForFixedUpdate();
        IPromise WaitForEndOfFrame();
        IPromise<T> WaitForEndOfFrame<T>(T value);
        IPromise WaitUntil(Func<float, bool> predicate);
        IPromise WaitWhile(Func<float, bool> predicate);
        bool Cancel(IPromise promise);
    }
}
