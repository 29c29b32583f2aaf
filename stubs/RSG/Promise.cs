// Promise stand-in (replaces RSG C-Sharp-Promise): the untyped promise, settled synchronously, with All/Sequence and unhandled-rejection reporting.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG
{
    /// <summary>
    /// Unlike RSG's IPromise, this interface has no Progress, WithName, ThenAll or ThenRace
    /// members, so code that calls them does not compile against this stub.
    /// </summary>
    public interface IPromise
    {
        IPromise Then(Action onResolved);
        IPromise Then(Func<IPromise> onResolved);
        IPromise<TConverted> Then<TConverted>(Func<IPromise<TConverted>> onResolved);
        IPromise Catch(Action<Exception> onRejected);
        IPromise Finally(Action onComplete);
        void Done(Action onResolved, Action<Exception> onRejected);
        void Done(Action onResolved);
        void Done();
    }

    public class Promise : PromiseBase<object>, IPromise
    {
        public static event EventHandler<ExceptionEventArgs> UnhandledException;

        public Promise()
        {
        }

        public Promise(Action<Action, Action<Exception>> resolver)
        {
            Run(() => resolver(Resolve, Reject));
        }

        public void Resolve()
        {
            Settle(PromiseState.Resolved, null, null);
        }

        public IPromise Then(Action onResolved)
        {
            var result = new Promise();
            Forward(result, _ =>
            {
                onResolved();
                result.Resolve();
            }, result.Reject);
            return result;
        }

        public IPromise Then(Func<IPromise> onResolved)
        {
            var result = new Promise();
            Forward(result, _ => onResolved().Done(result.Resolve, result.Reject), result.Reject);
            return result;
        }

        public IPromise<TConverted> Then<TConverted>(Func<IPromise<TConverted>> onResolved)
        {
            var result = new Promise<TConverted>();
            Forward(result, _ => onResolved().Done(result.Resolve, result.Reject), result.Reject);
            return result;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            var result = new Promise();
            Forward(result, _ => result.Resolve(), ex =>
            {
                onRejected(ex);
                result.Resolve();
            });
            return result;
        }

        public IPromise Finally(Action onComplete)
        {
            var result = new Promise();
            Forward(result, _ =>
            {
                onComplete();
                result.Resolve();
            }, ex =>
            {
                onComplete();
                result.Reject(ex);
            });
            return result;
        }

        public void Done(Action onResolved, Action<Exception> onRejected)
        {
            Report(_ => onResolved(), onRejected);
        }

        public void Done(Action onResolved)
        {
            Report(_ => onResolved(), Unhandled);
        }

        public void Done()
        {
            Report(_ => { }, Unhandled);
        }

        public static IPromise Resolved()
        {
            var promise = new Promise();
            promise.Resolve();
            return promise;
        }

        public static IPromise Rejected(Exception ex)
        {
            var promise = new Promise();
            promise.Reject(ex);
            return promise;
        }

        public static IPromise All(params IPromise[] promises)
        {
            return All((IEnumerable<IPromise>)promises);
        }

        public static IPromise All(IEnumerable<IPromise> promises)
        {
            var list = promises.ToList();
            var result = new Promise();
            var left = list.Count;
            if (left == 0)
            {
                result.Resolve();
            }
            foreach (var promise in list)
            {
                promise.Done(() =>
                {
                    if (--left == 0 && result.CurState == PromiseState.Pending)
                    {
                        result.Resolve();
                    }
                }, ex =>
                {
                    if (result.CurState == PromiseState.Pending)
                    {
                        result.Reject(ex);
                    }
                });
            }
            return result;
        }

        public static IPromise Sequence(params Func<IPromise>[] functions)
        {
            return Sequence((IEnumerable<Func<IPromise>>)functions);
        }

        public static IPromise Sequence(IEnumerable<Func<IPromise>> functions)
        {
            return functions.Aggregate(Resolved(), (previous, next) => previous.Then(next));
        }

        internal static void PropagateUnhandledException(object sender, Exception ex)
        {
            UnhandledException?.Invoke(sender, new ExceptionEventArgs(ex));
        }
    }
}
