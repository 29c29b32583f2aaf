// Promise stand-in (replaces RSG C-Sharp-Promise): the promise of a value, settled synchronously, with All.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG
{
    // Typed promises also stand where untyped ones are expected (PromiseUtil.ToIPromise returns a chained typed promise as IPromise).
    public interface IPromise<T> : IPromise
    {
        /// <summary>
        /// Only these members are declared here; RSG's IPromise&lt;T&gt; also has ThenAll,
        /// ThenRace, ContinueWith, Progress and WithName among others.
        /// </summary>
        IPromise Then(Action<T> onResolved);
        IPromise Then(Func<T, IPromise> onResolved);
        IPromise<TConverted> Then<TConverted>(Func<T, IPromise<TConverted>> onResolved);
        IPromise<TConverted> Then<TConverted>(Func<T, TConverted> transform);
        IPromise<T> Catch(Func<Exception, T> onRejected);
        new IPromise<T> Finally(Action onComplete);
        void Done(Action<T> onResolved, Action<Exception> onRejected);
        void Done(Action<T> onResolved);
    }

    public class Promise<T> : PromiseBase<T>, IPromise<T>
    {
        public Promise()
        {
        }

        public Promise(Action<Action<T>, Action<Exception>> resolver)
        {
            Run(() => resolver(Resolve, Reject));
        }

        public void Resolve(T value)
        {
            Settle(PromiseState.Resolved, value, null);
        }

        public IPromise Then(Action<T> onResolved)
        {
            var result = new Promise();
            Forward(result, v =>
            {
                onResolved(v);
                result.Resolve();
            }, result.Reject);
            return result;
        }

        public IPromise Then(Func<T, IPromise> onResolved)
        {
            var result = new Promise();
            Forward(result, v => onResolved(v).Done(result.Resolve, result.Reject), result.Reject);
            return result;
        }

        public IPromise<TConverted> Then<TConverted>(Func<T, IPromise<TConverted>> onResolved)
        {
            var result = new Promise<TConverted>();
            Forward(result, v => onResolved(v).Done(result.Resolve, result.Reject), result.Reject);
            return result;
        }

        public IPromise<TConverted> Then<TConverted>(Func<T, TConverted> transform)
        {
            var result = new Promise<TConverted>();
            Forward(result, v => result.Resolve(transform(v)), result.Reject);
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

        public IPromise<T> Catch(Func<Exception, T> onRejected)
        {
            var result = new Promise<T>();
            Forward(result, result.Resolve, ex => result.Resolve(onRejected(ex)));
            return result;
        }

        public IPromise<T> Finally(Action onComplete)
        {
            var result = new Promise<T>();
            Forward(result, v =>
            {
                onComplete();
                result.Resolve(v);
            }, ex =>
            {
                onComplete();
                result.Reject(ex);
            });
            return result;
        }

        public void Done(Action<T> onResolved, Action<Exception> onRejected)
        {
            Report(onResolved, onRejected);
        }

        public void Done(Action<T> onResolved)
        {
            Report(onResolved, Unhandled);
        }

        public void Done()
        {
            Report(_ => { }, Unhandled);
        }

        IPromise IPromise.Then(Action onResolved)
        {
            return Then(_ => onResolved());
        }

        IPromise IPromise.Then(Func<IPromise> onResolved)
        {
            return Then(_ => onResolved());
        }

        IPromise<TConverted> IPromise.Then<TConverted>(Func<IPromise<TConverted>> onResolved)
        {
            return Then(_ => onResolved());
        }

        IPromise IPromise.Finally(Action onComplete)
        {
            return Finally(onComplete);
        }

        void IPromise.Done(Action onResolved, Action<Exception> onRejected)
        {
            Done(_ => onResolved(), onRejected);
        }

        void IPromise.Done(Action onResolved)
        {
            Done(_ => onResolved());
        }

        public static IPromise<T> Resolved(T value)
        {
            var promise = new Promise<T>();
            promise.Resolve(value);
            return promise;
        }

        public static IPromise<T> Rejected(Exception ex)
        {
            var promise = new Promise<T>();
            promise.Reject(ex);
            return promise;
        }

        /// <summary>
        /// Of RSG's static combinators for typed promises, only Resolved, Rejected and All exist in
        /// this stub; Race is absent.
        /// </summary>
        public static IPromise<IEnumerable<T>> All(params IPromise<T>[] promises)
        {
            return All((IEnumerable<IPromise<T>>)promises);
        }

        public static IPromise<IEnumerable<T>> All(IEnumerable<IPromise<T>> promises)
        {
            var list = promises.ToList();
            var values = new T[list.Count];
            var result = new Promise<IEnumerable<T>>();
            var left = list.Count;
            if (left == 0)
            {
                result.Resolve(values);
            }
            for (var i = 0; i < list.Count; i++)
            {
                var index = i;
                list[i].Done(v =>
                {
                    values[index] = v;
                    if (--left == 0 && result.CurState == PromiseState.Pending)
                    {
                        result.Resolve(values);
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
    }
}
