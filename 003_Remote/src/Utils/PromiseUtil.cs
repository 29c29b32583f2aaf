using System;
using RSG;

namespace Utils
{
    public static class PromiseUtil
    {
        public static IPromise ToIPromise<TPromise>(this IPromise<TPromise> promise)
        {
            // The resolved value is discarded. A rejection of the source skips this handler and
            // passes on to the returned promise.
            return promise.Then(type =>
            {
                var p = new Promise();
                p.Resolve();

                return p;
            });
        }

        /// <summary>
        /// Promise that already is resolved and doesn't need to be.
        /// </summary>
        /// <returns>Resolved promise</returns>
        public static IPromise Resolve()
        {
            var promise = new Promise();
            promise.Resolve();
            return promise;
        }

        /// <summary>
        /// Typed Promise that already is resolved and doesn't need to be.
        /// </summary>
        /// <returns>Resolved promise</returns>
        public static IPromise<T> Resolve<T>()
        {
            var promise = new Promise<T>();
            // For reference types this resolves with null.
            promise.Resolve(default(T));
            return promise;
        }

        /// <summary>
        /// Typed Promise that already is resolved and doesn't need to be.
        /// </summary>
        /// <param name="resolveWith">The Type object that it will be resolved with</param>
        /// <returns>Resolved promise</returns>
        public static IPromise<T> Resolve<T>(T resolveWith)
        {
            var promise = new Promise<T>();
            promise.Resolve(resolveWith);
            return promise;
        }

        /// <summary>
        /// Rejected promise
        /// </summary>
        /// <returns>Rejected promise</returns>
        public static IPromise Reject(string exceptionMsg=null)
        {
            var promise = new Promise();
            // A null message falls back to the generic text.
            promise.Reject(new Exception(exceptionMsg ?? "Generic promise reject from PromiseUtil class"));
            return promise;
        }

        /// <summary>
        /// Rejected promise
        /// </summary>
        /// <param name="exception">The exception passed to the catch</param>
        /// <returns>Rejected promise</returns>
        public static IPromise Reject(Exception exception)
        {
            var promise = new Promise();
            promise.Reject(exception);
            return promise;
        }

        /// <summary>
        /// Rejected promise for typed promises
        /// </summary>
        /// <returns>Rejected promise</returns>
        public static IPromise<T> Reject<T>(string exceptionMsg = null)
        {
            var promise = new Promise<T>();
            promise.Reject(new Exception(exceptionMsg ?? "Generic promise reject from PromiseUtil class"));
            return promise;
        }


        /// <summary>
        /// Rejected promise for typed promises
        /// </summary>
        /// <param name="exception">The exception passed to the catch</param>
        /// <returns>Rejected promise</returns>
        public static IPromise<T> Reject<T>(Exception exception)
        {
            var promise = new Promise<T>();
            promise.Reject(exception);
            return promise;
        }

        /// <summary>
        /// Catch equivlent for typed promises, because RSG default catch is a untyped promise.
        /// </summary>
        /// <returns>Rejected promise</returns>
        public static IPromise<T> Catch<T>(this IPromise<T> promise, Func<Exception, IPromise<T>> onRejected)
        {
            // A new promise is returned so the recovery value keeps its type T.
            var resultPromise = new Promise<T>();

            // Done ends the source chain, so errors flow only through resultPromise.
            promise.Done((x) =>
            {
                try
                {
                    resultPromise.Resolve(x);
                }
                catch (Exception ex)
                {
                    resultPromise.Reject(ex);
                }
            }, (ex) =>
            {
                try
                {
                    // If onRejected throws, returns a rejected promise, or returns null,
                    // resultPromise is rejected.
                    onRejected.Invoke(ex).Then(val =>
                    {
                        resultPromise.Resolve(val);
                    }).Catch(resultPromise.Reject);
                }
                catch (Exception e)
                {
                    resultPromise.Reject(e);
                }
            });

            return resultPromise;
        }
    }
}
