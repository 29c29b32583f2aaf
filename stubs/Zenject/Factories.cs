// Zenject stand-in (replaces Extenject): IFactory, PlaceholderFactory (0-4 parameters) and MonoMemoryPool.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public interface IFactory
    {
    }

    public interface IFactory<TValue> : IFactory
    {
        TValue Create();
    }

    public interface IFactory<TParam1, TValue> : IFactory
    {
        TValue Create(TParam1 param);
    }

    public interface IFactory<TParam1, TParam2, TValue> : IFactory
    {
        TValue Create(TParam1 param1, TParam2 param2);
    }

    public interface IFactory<TParam1, TParam2, TParam3, TValue> : IFactory
    {
        TValue Create(TParam1 param1, TParam2 param2, TParam3 param3);
    }

    public interface IFactory<TParam1, TParam2, TParam3, TParam4, TValue> : IFactory
    {
        TValue Create(TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4);
    }

    internal interface IBoundFactory
    {
        void Init(Binding product);
    }

    public abstract class PlaceholderFactoryBase<TValue> : IBoundFactory
    {
        private Binding product;

        void IBoundFactory.Init(Binding binding) => product = binding;

        private protected TValue Make(params Arg[] args)
        {
            if (product == null)
            {
                throw new ZenjectException("Factory '" + GetType().Name + "' was not bound with BindFactory");
            }
            var c = product.Container;
            return (TValue)c.Produce(product, typeof(TValue), new InjectContext { Container = c, MemberType = typeof(TValue), ObjectType = GetType() }, args.ToList());
        }
    }

    public class PlaceholderFactory<TValue> : PlaceholderFactoryBase<TValue>, IFactory<TValue>
    {
        public virtual TValue Create() => Make();
    }

    public class PlaceholderFactory<TParam1, TValue> : PlaceholderFactoryBase<TValue>, IFactory<TParam1, TValue>
    {
        public virtual TValue Create(TParam1 param) => Make(new Arg(typeof(TParam1), param));
    }

    public class PlaceholderFactory<TParam1, TParam2, TValue> : PlaceholderFactoryBase<TValue>, IFactory<TParam1, TParam2, TValue>
    {
        public virtual TValue Create(TParam1 param1, TParam2 param2) => Make(new Arg(typeof(TParam1), param1), new Arg(typeof(TParam2), param2));
    }

    public class PlaceholderFactory<TParam1, TParam2, TParam3, TValue> : PlaceholderFactoryBase<TValue>, IFactory<TParam1, TParam2, TParam3, TValue>
    {
        public virtual TValue Create(TParam1 param1, TParam2 param2, TParam3 param3) =>
            Make(new Arg(typeof(TParam1), param1), new Arg(typeof(TParam2), param2), new Arg(typeof(TParam3), param3));
    }

    public class PlaceholderFactory<TParam1, TParam2, TParam3, TParam4, TValue> : PlaceholderFactoryBase<TValue>, IFactory<TParam1, TParam2, TParam3, TParam4, TValue>
    {
        public virtual TValue Create(TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4) =>
            Make(new Arg(typeof(TParam1), param1), new Arg(typeof(TParam2), param2), new Arg(typeof(TParam3), param3), new Arg(typeof(TParam4), param4));
    }

    internal interface IPoolSetup
    {
        void Setup(Func<object> create, int size, bool isFixed);
    }

    /// <summary>
    /// Only the one-parameter pool exists here, and it has no Clear, Resize, ExpandBy or Dispose,
    /// all of which Zenject's MemoryPool provides.
    /// </summary>
    public class MemoryPool<TParam1, TValue> : IPoolSetup
    {
        private readonly Stack<TValue> inactive = new Stack<TValue>();
        private Func<object> create;
        private bool isFixed;

        public int NumTotal { get; private set; }

        public int NumInactive => inactive.Count;

        public int NumActive => NumTotal - NumInactive;

        void IPoolSetup.Setup(Func<object> factory, int size, bool fixedSize)
        {
            create = factory;
            isFixed = fixedSize;
            for (var i = 0; i < size; i++)
            {
                inactive.Push(New());
            }
        }

        private TValue New()
        {
            var item = (TValue)create();
            NumTotal++;
            OnCreated(item);
            return item;
        }

        public TValue Spawn(TParam1 param)
        {
            if (inactive.Count == 0)
            {
                if (isFixed)
                {
                    // Going past a fixed size throws a plain ZenjectException here, where Zenject
                    // throws its PoolExceededFixedSizeException.
                    throw new ZenjectException("Pool '" + GetType().Name + "' exceeded its fixed size of " + NumTotal);
                }
                inactive.Push(New());
            }
            var item = inactive.Pop();
            OnSpawned(item);
            Reinitialize(param, item);
            return item;
        }

        public void Despawn(TValue item)
        {
            if (inactive.Contains(item))
            {
                throw new ZenjectException("Tried to return an item to pool '" + GetType().Name + "' twice");
            }
            OnDespawned(item);
            inactive.Push(item);
        }

        protected virtual void OnCreated(TValue item)
        {
        }

        protected virtual void OnSpawned(TValue item)
        {
        }

        protected virtual void OnDespawned(TValue item)
        {
        }

        protected virtual void Reinitialize(TParam1 p1, TValue item)
        {
        }
    }

    public class MonoMemoryPool<TParam1, TValue> : MemoryPool<TParam1, TValue> where TValue : Component
    {
        private Transform originalParent;

        protected override void OnCreated(TValue item)
        {
            item.gameObject.SetActive(false);
            originalParent = item.transform.parent;
        }

        protected override void OnSpawned(TValue item) => item.gameObject.SetActive(true);

        protected override void OnDespawned(TValue item)
        {
            item.gameObject.SetActive(false);
            if (item.transform.parent != originalParent)
            {
                item.transform.SetParent(originalParent, false);
            }
        }
    }
}
