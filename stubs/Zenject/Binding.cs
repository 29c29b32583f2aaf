// Zenject stand-in (replaces Extenject): a binding, its fluent binder (To/From/As/When...) and the reflected injection points.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    internal enum ScopeKind
    {
        Unset,
        Transient,
        Single,
        Cached
    }

    internal readonly struct Arg
    {
        internal readonly Type Type;
        internal readonly object Value;

        internal Arg(Type type, object value)
        {
            Type = type;
            Value = value;
        }

        internal static Arg Of(object value) => new Arg(value?.GetType() ?? typeof(object), value);
    }

    internal class Binding
    {
        internal readonly DiContainer Container;
        internal readonly List<Type> Contracts;
        internal readonly List<Arg> Args = new List<Arg>();
        internal readonly Dictionary<Type, object> Cache = new Dictionary<Type, object>();
        internal Type Concrete;
        internal object Id;
        internal ScopeKind Scope;
        internal bool NonLazy;
        internal bool IfNotBound;
        internal bool WithKernel;
        internal Func<InjectContext, bool> Condition;
        internal Func<Type, InjectContext, List<Arg>, object> Create;
        internal Transform Parent;
        internal string Group;
        internal string Name;
        internal DiContainer Sub;
        internal int PoolSize;
        internal bool PoolFixed;

        internal Binding(DiContainer container, IEnumerable<Type> contracts)
        {
            Container = container;
            Contracts = contracts.ToList();
        }

        internal bool Shared => Scope == ScopeKind.Single || Scope == ScopeKind.Cached;
    }

    public class ConcreteBinder
    {
        internal readonly Binding Outer;
        internal readonly Binding Inner;

        internal ConcreteBinder(Binding outer, Binding inner)
        {
            Outer = outer;
            Inner = inner;
        }

        private DiContainer C => Inner.Container;

        private ConcreteBinder From(Func<Type, InjectContext, List<Arg>, object> create)
        {
            Inner.Create = create;
            return this;
        }

        private ConcreteBinder Set(Action action)
        {
            action();
            return this;
        }

        public ConcreteBinder To<TConcrete>() => To(typeof(TConcrete));

        public ConcreteBinder To(Type concreteType) => Set(() => Inner.Concrete = concreteType);

        public ConcreteBinder FromNew() => Set(() => Inner.Create = null);

        public ConcreteBinder FromInstance(object instance) => From((t, c, a) => instance);

        public ConcreteBinder FromMethod<T>(Func<InjectContext, T> method) => From((t, c, a) => method(c));

        public ConcreteBinder FromResolve() => From((t, c, a) => C.ResolveId(t, null));

        public ConcreteBinder FromFactory<TFactory>()
        {
            object factory = null;
            return From((t, c, a) => DiContainer.CallCreate(factory ??= C.InstantiateInternal(typeof(TFactory), null), a));
        }

        public ConcreteBinder FromFactory<TConcrete, TFactory>() => FromFactory<TFactory>();

        public ConcreteBinder FromComponentInNewPrefab(Object prefab) => From((t, c, a) => C.PrefabComponent(prefab, t, a, Inner));

        public ConcreteBinder FromComponentOn(GameObject gameObject) => From((t, c, a) => C.Existing(gameObject.GetComponent(t), t));

        public ConcreteBinder FromComponentOnRoot() => From((t, c, a) => C.Existing(C.ContextRoot().GetComponent(t), t));

        /// <summary>
        /// The excludeSelf argument is ignored here; Zenject's FromComponentInChildren leaves out
        /// the context's own GameObject when it is true.
        /// </summary>
        public ConcreteBinder FromComponentInChildren(bool excludeSelf = false) => From((t, c, a) => C.Existing(C.FindInContext(t), t));

        public ConcreteBinder FromComponentInChildren(GameObject gameObject) => From((t, c, a) => C.Existing(gameObject.GetComponentInChildren(t, true), t));

        public ConcreteBinder FromComponentInHierarchy() => From((t, c, a) => C.Existing(C.FindInContext(t), t));

        public ConcreteBinder FromNewComponentOn(GameObject gameObject) => From((t, c, a) => C.NewComponent(t, gameObject, a, c.Constructed, false));

        public ConcreteBinder FromNewComponentSibling() => From((t, c, a) => C.NewComponent(t, (c.ObjectInstance as Component)?.gameObject ?? C.ContextRoot(), a, null, false));

        public ConcreteBinder FromNewComponentOnNewGameObject() => From((t, c, a) => C.NewComponent(t, C.NewGameObject(Inner.Name ?? t.Name, Inner), a));

        public SubContainerBinder FromSubContainerResolve() => new SubContainerBinder(this);

        internal ConcreteBinder BySub(Func<DiContainer, List<Arg>, (DiContainer, Action)> make)
        {
            var b = Inner;
            return From((t, c, a) =>
            {
                Action after = null;
                var sub = b.Shared ? b.Sub : null;
                if (sub == null)
                {
                    (sub, after) = make(b.Container, a);
                    if (b.WithKernel && sub.Context == null)
                    {
                        b.Container.Kernel.AddChild(sub.Kernel);
                    }
                    if (b.Shared)
                    {
                        b.Sub = sub;
                    }
                }
                var result = sub.ResolveLocal(t);
                after?.Invoke();
                return result;
            });
        }

        public ConcreteBinder UnderTransform(Transform parent) => Set(() => Inner.Parent = parent);

        public ConcreteBinder UnderTransformGroup(string group) => Set(() => Inner.Group = group);

        public ConcreteBinder WithGameObjectName(string gameObjectName) => Set(() => Inner.Name = gameObjectName);

        public ConcreteBinder WithArguments(params object[] args) => Set(() => Inner.Args.AddRange(args.Select(Arg.Of)));

        public ConcreteBinder WithKernel() => Set(() => Inner.WithKernel = true);

        public ConcreteBinder WithId(object identifier) => Set(() => Outer.Id = identifier);

        public ConcreteBinder WithFixedSize(int size) => Set(() =>
        {
            Outer.PoolSize = size;
            Outer.PoolFixed = true;
        });

        public ConcreteBinder WithInitialSize(int size) => Set(() => Outer.PoolSize = size);

        public ConcreteBinder AsSingle() => Set(() => Outer.Scope = ScopeKind.Single);

        public ConcreteBinder AsCached() => Set(() => Outer.Scope = ScopeKind.Cached);

        public ConcreteBinder AsTransient() => Set(() => Outer.Scope = ScopeKind.Transient);

        public ConcreteBinder NonLazy() => Set(() => Outer.NonLazy = true);

        public ConcreteBinder Lazy() => Set(() => Outer.NonLazy = false);

        public ConcreteBinder IfNotBound() => Set(() => Outer.IfNotBound = true);

        public ConcreteBinder When(Func<InjectContext, bool> condition) => Set(() => Outer.Condition = condition);

        public ConcreteBinder WhenInjectedInto<T>() => WhenInjectedInto(typeof(T));

        public ConcreteBinder WhenInjectedInto(params Type[] targets) => When(c => c.ObjectType != null && targets.Any(x => x.IsAssignableFrom(c.ObjectType)));

        public ConcreteBinder WhenNotInjectedInto<T>() => When(c => c.ObjectType == null || !typeof(T).IsAssignableFrom(c.ObjectType));
    }

    public class SubContainerBinder
    {
        private readonly ConcreteBinder binder;

        internal SubContainerBinder(ConcreteBinder binder)
        {
            this.binder = binder;
        }

        public ConcreteBinder ByInstaller<TInstaller>() where TInstaller : InstallerBase
        {
            var b = binder.Inner;
            return binder.BySub((c, a) => (c.SubByInstaller(typeof(TInstaller), a, b.WithKernel), null));
        }

        public ConcreteBinder ByNewContextPrefab(Object prefab) => binder.BySub((c, a) => c.SubByPrefab(prefab, null, a, binder.Inner));

        public ConcreteBinder ByNewContextPrefab<TInstaller>(Object prefab) where TInstaller : MonoInstaller => binder.BySub((c, a) => c.SubByPrefab(prefab, typeof(TInstaller), a, binder.Inner));

        public ConcreteBinder ByNewPrefabInstaller<TInstaller>(Object prefab) where TInstaller : InstallerBase => binder.BySub((c, a) => c.SubByPrefab(prefab, typeof(TInstaller), a, binder.Inner));
    }

    internal class InjectPoint
    {
        internal Type Type;
        internal string Name;
        internal InjectAttributeBase Attr;
        internal bool HasDefault;
        internal object Default;
        internal MemberInfo Member;

        internal static InjectAttributeBase AttrOf(IEnumerable<InjectAttributeBase> attrs) => attrs.OrderByDescending(a => a.Optional).FirstOrDefault();

        internal static InjectPoint[] Of(MethodBase method) => method.GetParameters().Select(p => new InjectPoint
        {
            Type = p.ParameterType,
            Name = p.Name,
            Attr = AttrOf(p.GetCustomAttributes<InjectAttributeBase>()),
            HasDefault = p.HasDefaultValue,
            Default = p.HasDefaultValue ? p.DefaultValue : null
        }).ToArray();
    }

    internal class InjectInfo
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, InjectInfo> Infos = new Dictionary<Type, InjectInfo>();

        internal ConstructorInfo Constructor;
        internal InjectPoint[] ConstructorPoints;
        internal readonly List<InjectPoint> Members = new List<InjectPoint>();
        internal readonly List<(MethodInfo Method, InjectPoint[] Points)> Methods = new List<(MethodInfo, InjectPoint[])>();

        internal static InjectInfo Get(Type type)
        {
            lock (Infos)
            {
                if (!Infos.TryGetValue(type, out var info))
                {
                    Infos[type] = info = Build(type);
                }
                return info;
            }
        }

        private static InjectInfo Build(Type type)
        {
            var info = new InjectInfo();
            var ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info.Constructor = ctors.Length <= 1 ? ctors.FirstOrDefault()
                : ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttributeBase), true))
                ?? (ctors.Count(c => c.IsPublic) == 1 ? ctors.First(c => c.IsPublic) : ctors.OrderBy(c => c.GetParameters().Length).First());
            info.ConstructorPoints = info.Constructor != null ? InjectPoint.Of(info.Constructor) : new InjectPoint[0];
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t.Namespace != "UnityEngine"; t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (var t in chain)
            {
                foreach (var f in t.GetFields(Flags))
                {
                    var a = InjectPoint.AttrOf(f.GetCustomAttributes<InjectAttributeBase>());
                    if (a != null)
                    {
                        info.Members.Add(new InjectPoint { Type = f.FieldType, Name = f.Name, Attr = a, Member = f });
                    }
                }
                foreach (var p in t.GetProperties(Flags))
                {
                    var a = InjectPoint.AttrOf(p.GetCustomAttributes<InjectAttributeBase>());
                    if (a != null)
                    {
                        var member = p.SetMethod != null ? (MemberInfo)p : t.GetField("<" + p.Name + ">k__BackingField", Flags);
                        info.Members.Add(new InjectPoint { Type = p.PropertyType, Name = p.Name, Attr = a, Member = member });
                    }
                }
                foreach (var m in t.GetMethods(Flags).Where(m => m.IsDefined(typeof(InjectAttributeBase), true)))
                {
                    info.Methods.RemoveAll(x => x.Method.GetBaseDefinition() == m.GetBaseDefinition());
                    info.Methods.Add((m, InjectPoint.Of(m)));
                }
            }
            return info;
        }
    }
}
