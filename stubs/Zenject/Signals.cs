// Zenject stand-in (replaces Extenject): SignalBus (declare, subscribe, fire), one per container, chained to its parent's.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public class SignalBus
    {
        private readonly SignalBus parent;
        private readonly Dictionary<Type, List<(object Key, Action<object> Handler)>> declarations = new Dictionary<Type, List<(object, Action<object>)>>();

        internal SignalBus(SignalBus parent)
        {
            this.parent = parent;
        }

        internal void Declare(Type signalType)
        {
            if (!declarations.ContainsKey(signalType))
            {
                declarations[signalType] = new List<(object, Action<object>)>();
            }
        }

        private List<(object Key, Action<object> Handler)> Find(Type signalType) => declarations.TryGetValue(signalType, out var list) ? list : parent?.Find(signalType);

        private List<(object Key, Action<object> Handler)> Get(Type signalType) =>
            Find(signalType) ?? throw new ZenjectException("Signal '" + signalType.Name + "' was not declared (DeclareSignal) in this container or its parents");

        public void Fire<TSignal>(TSignal signal)
        {
            foreach (var s in Get(signal?.GetType() ?? typeof(TSignal)).ToArray())
            {
                s.Handler(signal);
            }
        }

        public void Fire<TSignal>() where TSignal : new() => Fire(new TSignal());

        /// <summary>
        /// Subscribing the same callback twice adds a second entry here, so it runs twice per Fire;
        /// Zenject's SignalBus asserts against duplicate subscriptions.
        /// </summary>
        public void Subscribe<TSignal>(Action<TSignal> callback) => Get(typeof(TSignal)).Add((callback, x => callback((TSignal)x)));

        public void Subscribe<TSignal>(Action callback) => Get(typeof(TSignal)).Add((callback, x => callback()));

        public void Unsubscribe<TSignal>(Action<TSignal> callback) => Remove(typeof(TSignal), callback, true);

        public void Unsubscribe<TSignal>(Action callback) => Remove(typeof(TSignal), callback, true);

        public void TryUnsubscribe<TSignal>(Action<TSignal> callback) => Remove(typeof(TSignal), callback, false);

        public void TryUnsubscribe<TSignal>(Action callback) => Remove(typeof(TSignal), callback, false);

        private void Remove(Type signalType, object key, bool required)
        {
            var list = required ? Get(signalType) : Find(signalType);
            var i = list?.FindIndex(s => s.Key.Equals(key)) ?? -1;
            if (i >= 0)
            {
                list.RemoveAt(i);
            }
            else if (required)
            {
                throw new ZenjectException("Called Unsubscribe for signal '" + signalType.Name + "' without a matching Subscribe");
            }
        }
    }

    public class SignalBusInstaller : Installer<SignalBusInstaller>
    {
        /// <summary>
        /// This only sets a container flag, whereas Zenject's installer binds the SignalBus itself.
        /// </summary>
        public override void InstallBindings() => Container.SignalsInstalled = true;
    }
}
