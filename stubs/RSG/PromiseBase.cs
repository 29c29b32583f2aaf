// Promise stand-in (replaces RSG C-Sharp-Promise): states, the shared settle/subscribe core and the unhandled-rejection event args.
using System;
using System.Collections.Generic;

namespace RSG
{
    public enum PromiseState
    {
        Pending,
        Rejected,
        Resolved
    }

    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    public abstract class PromiseBase<T>
    {
        private List<(Action<T> ok, Action<Exception> fail)> handlers = new List<(Action<T>, Action<Exception>)>();
        private T value;
        private Exception error;

        public PromiseState CurState { get; private set; }

        public void Reject(Exception ex)
        {
            Settle(PromiseState.Rejected, default, ex ?? new Exception("Promise rejected"));
        }

        protected void Settle(PromiseState state, T result, Exception ex)
        {
            if (CurState != PromiseState.Pending)
            {
                // Settling a promise twice throws InvalidOperationException here, where RSG throws
                // its own PromiseStateException.
                throw new InvalidOperationException("Attempt to settle a promise that is already " + CurState + (ex != null ? ": " + ex.Message : ""));
            }
            CurState = state;
            value = result;
            error = ex;
            var list = handlers;
            handlers = null;
            foreach (var h in list)
            {
                Notify(h.ok, h.fail);
            }
        }

        internal void Subscribe(Action<T> ok, Action<Exception> fail)
        {
            if (CurState == PromiseState.Pending)
            {
                handlers.Add((ok, fail));
            }
            else
            {
                Notify(ok, fail);
            }
        }

        private void Notify(Action<T> ok, Action<Exception> fail)
        {
            if (CurState == PromiseState.Resolved)
            {
                ok(value);
            }
            else
            {
                fail(error);
            }
        }

        internal void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                if (CurState == PromiseState.Pending)
                {
                    Reject(ex);
                }
                else
                {
                    Promise.PropagateUnhandledException(this, ex);
                }
            }
        }

        internal void Forward<TOther>(PromiseBase<TOther> child, Action<T> ok, Action<Exception> fail)
        {
            Subscribe(v => child.Run(() => ok(v)), ex => child.Run(() => fail(ex)));
        }

        internal void Report(Action<T> ok, Action<Exception> fail)
        {
            Subscribe(v => Guarded(() => ok(v)), ex => Guarded(() => fail(ex)));
        }

        private void Guarded(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Promise.PropagateUnhandledException(this, ex);
            }
        }

        internal void Unhandled(Exception ex)
        {
            Promise.PropagateUnhandledException(this, ex);
        }
    }
}
