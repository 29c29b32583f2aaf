// Zenject stand-in (replaces Extenject): the dependency-injection container (bindings, resolving, instantiating, injecting).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class DiContainer
    {
        private static readonly object NotFound = new object();
        private static readonly HashSet<(Binding, Type)> Building = new HashSet<(Binding, Type)>();
        private static readonly ConditionalWeakTable<object, object> Injected = new ConditionalWeakTable<object, object>();
        private readonly Dictionary<Type, List<Binding>> bindings = new Dictionary<Type, List<Binding>>();
        private readonly List<Binding> pending = new List<Binding>();
        private readonly List<Binding> finalized = new List<Binding>();
        private readonly Dictionary<Type, object> singles = new Dictionary<Type, object>();
        private readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
        private SignalBus bus;
        internal bool SignalsInstalled;
        internal Context Context;
        internal readonly Kernel Kernel;

        public DiContainer() : this(null)
        {
        }

        public DiContainer(DiContainer parentContainer)
        {
            ParentContainer = parentContainer;
            DefaultParent = parentContainer?.DefaultParent;
            Kernel = new Kernel(this);
            Bind<DiContainer>().FromInstance(this);
        }

        public DiContainer ParentContainer { get; }

        public Transform DefaultParent { get; set; }

        public DiContainer CreateSubContainer() => new DiContainer(this);

        internal Binding AddBinding(IEnumerable<Type> contracts)
        {
            Flush();
            var b = new Binding(this, contracts);
            pending.Add(b);
            return b;
        }

        private void Flush()
        {
            while (pending.Count > 0)
            {
                var b = pending[0];
                pending.RemoveAt(0);
                if (b.IfNotBound && b.Contracts.Any(c => bindings.TryGetValue(c, out var l) && l.Any(x => Equals(x.Id, b.Id))))
                {
                    continue;
                }
                foreach (var c in b.Contracts.Distinct())
                {
                    if (!bindings.TryGetValue(c, out var list))
                    {
                        bindings[c] = list = new List<Binding>();
                    }
                    list.Add(b);
                }
                finalized.Add(b);
            }
        }

        public ConcreteBinder Bind<TContract>() => Bind(typeof(TContract));

        public ConcreteBinder Bind<TContract1, TContract2>() => Bind(typeof(TContract1), typeof(TContract2));

        public ConcreteBinder Bind<TContract1, TContract2, TContract3>() => Bind(typeof(TContract1), typeof(TContract2), typeof(TContract3));

        public ConcreteBinder Bind<TContract1, TContract2, TContract3, TContract4>() => Bind(typeof(TContract1), typeof(TContract2), typeof(TContract3), typeof(TContract4));

        public ConcreteBinder Bind(params Type[] contractTypes)
        {
            var b = AddBinding(contractTypes);
            return new ConcreteBinder(b, b);
        }

        public ConcreteBinder BindInterfacesTo<T>() => BindInterfacesTo(typeof(T));

        public ConcreteBinder BindInterfacesTo(Type type) => Bind(type.GetInterfaces()).To(type);

        public ConcreteBinder BindInterfacesAndSelfTo<T>() => BindInterfacesAndSelfTo(typeof(T));

        public ConcreteBinder BindInterfacesAndSelfTo(Type type) => Bind(type.GetInterfaces().Append(type).ToArray()).To(type);

        public ConcreteBinder BindInstance<TContract>(TContract instance) => Bind(typeof(TContract)).FromInstance(instance);

        public void BindExecutionOrder<T>(int order) => executionOrder[typeof(T)] = order;

        public ConcreteBinder BindFactory<TContract, TFactory>() => BindFactory(typeof(TContract), typeof(TFactory));

        /// <summary>
        /// The parameter type arguments go unused. Every arity leads to the same binding, built
        /// only from the contract and factory types, whereas Zenject uses the parameter types when
        /// it binds the factory.
        /// </summary>
        public ConcreteBinder BindFactory<TParam1, TContract, TFactory>() => BindFactory(typeof(TContract), typeof(TFactory));

        public ConcreteBinder BindFactory<TParam1, TParam2, TContract, TFactory>() => BindFactory(typeof(TContract), typeof(TFactory));

        public ConcreteBinder BindFactory<TParam1, TParam2, TParam3, TContract, TFactory>() => BindFactory(typeof(TContract), typeof(TFactory));

        public ConcreteBinder BindFactory<TParam1, TParam2, TParam3, TParam4, TContract, TFactory>() => BindFactory(typeof(TContract), typeof(TFactory));

        private ConcreteBinder BindFactory(Type contract, Type factory)
        {
            var outer = AddBinding(new[] { factory });
            var inner = new Binding(this, new[] { contract });
            outer.Scope = ScopeKind.Cached;
            outer.Create = (t, c, a) =>
            {
                var f = InstantiateInternal(t, null);
                ((IBoundFactory)f).Init(inner);
                return f;
            };
            return new ConcreteBinder(outer, inner);
        }

        public ConcreteBinder BindMemoryPool<TItemContract, TPool>()
        {
            var outer = AddBinding(new[] { typeof(TPool) });
            var inner = new Binding(this, new[] { typeof(TItemContract) });
            outer.Scope = ScopeKind.Cached;
            outer.Create = (t, c, a) =>
            {
                var pool = InstantiateInternal(t, null);
                ((IPoolSetup)pool).Setup(() => Produce(inner, typeof(TItemContract), new InjectContext { Container = this, MemberType = typeof(TItemContract) }, null), outer.PoolSize, outer.PoolFixed);
                return pool;
            };
            return new ConcreteBinder(outer, inner);
        }

        public void DeclareSignal<TSignal>() => GetBus().Declare(typeof(TSignal));

        internal bool HasSignals => SignalsInstalled || bus != null || (ParentContainer?.HasSignals ?? false);

        internal SignalBus GetBus() => bus ??= new SignalBus(ParentContainer != null && ParentContainer.HasSignals ? ParentContainer.GetBus() : null);

        public void Install<TInstaller>() where TInstaller : InstallerBase => Install<TInstaller>(null);

        public void Install<TInstaller>(object[] extraArgs) where TInstaller : InstallerBase => ((InstallerBase)Instantiate(typeof(TInstaller), extraArgs)).InstallBindings();

        public T Resolve<T>() => (T)ResolveId(typeof(T), null);

        public object Resolve(Type contractType) => ResolveId(contractType, null);

        public T ResolveId<T>(object identifier) => (T)ResolveId(typeof(T), identifier);

        public object ResolveId(Type contractType, object identifier)
        {
            var value = TryResolveCtx(new InjectContext { Container = this, MemberType = contractType, Identifier = identifier });
            if (value == NotFound)
            {
                throw new ZenjectException("Unable to resolve '" + Describe(contractType, identifier) + "'");
            }
            return value;
        }

        internal object ResolveLocal(Type contractType)
        {
            var value = TryResolveCtx(new InjectContext { Container = this, MemberType = contractType, SourceType = InjectSources.Local });
            return value != NotFound ? value : throw new ZenjectException("Unable to resolve '" + contractType.Name + "' from its sub-container");
        }

        public T TryResolve<T>() where T : class => (T)TryResolve(typeof(T));

        public object TryResolve(Type contractType)
        {
            var value = TryResolveCtx(new InjectContext { Container = this, MemberType = contractType, Optional = true });
            return value == NotFound ? null : value;
        }

        public List<T> ResolveAll<T>() => ResolveAllCtx(new InjectContext { Container = this, MemberType = typeof(T) }, typeof(T)).Cast<T>().ToList();

        public T Instantiate<T>() => (T)Instantiate(typeof(T), null);

        public T Instantiate<T>(IEnumerable<object> extraArgs) => (T)Instantiate(typeof(T), extraArgs);

        public object Instantiate(Type concreteType, IEnumerable<object> extraArgs = null) => InstantiateInternal(concreteType, ToArgs(extraArgs));

        public T InstantiateComponent<T>(GameObject gameObject, IEnumerable<object> extraArgs = null) where T : Component => (T)InstantiateComponent(typeof(T), gameObject, extraArgs);

        public Component InstantiateComponent(Type componentType, GameObject gameObject, IEnumerable<object> extraArgs = null) => NewComponent(componentType, gameObject, ToArgs(extraArgs), null, false);

        public T InstantiateComponentOnNewGameObject<T>() where T : Component => (T)NewComponent(typeof(T), NewGameObject(typeof(T).Name, null), null);

        public GameObject InstantiatePrefab(Object prefab) => InstantiatePrefab(prefab, null);

        public GameObject InstantiatePrefab(Object prefab, Transform parentTransform)
        {
            var go = CopyPrefab(prefab, parentTransform ?? DefaultParent, null, out var active);
            InjectGameObject(go, null, null);
            if (active)
            {
                go.SetActive(true);
            }
            return go;
        }

        public T InstantiatePrefabForComponent<T>(Object prefab) => InstantiatePrefabForComponent<T>(prefab, null, null);

        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform) => InstantiatePrefabForComponent<T>(prefab, parentTransform, null);

        public T InstantiatePrefabForComponent<T>(Object prefab, IEnumerable<object> extraArgs) => InstantiatePrefabForComponent<T>(prefab, null, extraArgs);

        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform, IEnumerable<object> extraArgs)
        {
            var b = new Binding(this, new Type[0]) { Parent = parentTransform };
            return (T)PrefabComponent(prefab, typeof(T), ToArgs(extraArgs), b);
        }

        public void Inject(object injectable) => Inject(injectable, null);

        public void Inject(object injectable, IEnumerable<object> extraArgs) => InjectWith(injectable, ToArgs(extraArgs));

        internal void InjectWith(object injectable, List<Arg> args)
        {
            Injected.AddOrUpdate(injectable, null);
            InjectMembers(injectable, injectable.GetType(), args == null ? null : new List<Arg>(args));
        }

        private static List<Arg> ToArgs(IEnumerable<object> extraArgs) => extraArgs?.Select(Arg.Of).ToList();

        private IEnumerable<DiContainer> Sources(InjectSources source)
        {
            var start = source == InjectSources.Parent || source == InjectSources.AnyParent ? ParentContainer : this;
            for (var c = start; c != null; c = c.ParentContainer)
            {
                yield return c;
                if (source == InjectSources.Local || source == InjectSources.Parent)
                {
                    yield break;
                }
            }
        }

        private List<Binding> Matches(Type type, InjectContext ctx)
        {
            Flush();
            return bindings.TryGetValue(type, out var list)
                ? list.Where(b => Equals(b.Id, ctx.Identifier) && (b.Condition == null || b.Condition(ctx))).ToList()
                : new List<Binding>();
        }

        // Scenes are not written: a behaviour that no installer binds is one the scene (or the context prefab asking
        // for it) would have held, so it stands there as a blank placeholder object, made once and bound in its container,
        // under the identifier asked for (as its ZenjectBinding would) and before it is injected (as a scene's objects are).
        private object SceneObject(Type type, object id)
        {
            // Only a scene or game-object context gives a fallback. A resolve made through the
            // project container alone finds none here and fails, as in Zenject.
            var scene = Sources(InjectSources.Any).FirstOrDefault(c => c.Context is SceneContext || c.Context is GameObjectContext);
            if (scene?.Context is GameObjectContext && id is string name && scene.Context.transform.Find(name) is Transform held)
            {
                // a prefab object bound under an identifier (its ZenjectBinding) is the prefab's child of that name
                return held.GetComponent(type);
            }
            // Zenject has no such search. This takes the first active MonoBehaviour in any loaded
            // scene that implements the interface, even one under another context. Unlike the
            // behaviour case below, the result is not bound, so every resolve searches again.
            if (scene != null && type.IsInterface)
            {
                // an interface nothing binds is one that a scene object's ZenjectBinding binds: the object implementing it
                return Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(type.IsInstanceOfType);
            }
            if (scene == null || !typeof(Behaviour).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            var onPrefab = scene.Context is GameObjectContext;
            var active = false;
            // on the context prefab's root, as a ZenjectBinding there would bind it
            var go = onPrefab ? scene.Context.gameObject : CopyPrefab(GameObject.Placeholder(type.Name), scene.ParentFor(null), type.Name, out active);
            var component = go.GetComponent(type);
            scene.Bind(type).WithId(id).FromInstance(component);
            if (onPrefab)
            {
                scene.InjectWith(component, null);
            }
            else
            {
                scene.InjectGameObject(go, component, null);
            }
            if (active)
            {
                go.SetActive(true);
            }
            return component;
        }

        private object TryResolveCtx(InjectContext ctx)
        {
            var type = ctx.MemberType;
            // The SignalBus comes straight from this container's own bus once signal support
            // exists anywhere up the chain, with no binding needed. In Zenject it comes from the
            // binding that SignalBusInstaller adds.
            if (type == typeof(SignalBus) && ctx.Identifier == null && HasSignals)
            {
                return GetBus();
            }
            foreach (var c in Sources(ctx.SourceType))
            {
                var m = c.Matches(type, ctx);
                if (m.Count == 0)
                {
                    continue;
                }
                if (m.Count > 1)
                {
                    var conditional = m.Where(b => b.Condition != null).ToList();
                    if (conditional.Count != 1)
                    {
                        throw new ZenjectException("Found multiple matches when only one was expected for type '" + Describe(type, ctx.Identifier) + "'" + Into(ctx));
                    }
                    m = conditional;
                }
                return c.Produce(m[0], type, ctx, null);
            }
            var element = ElementType(type);
            if (element == null)
            {
                // Zenject throws for a required contract that nothing binds. Here a required miss
                // first tries the scene fallback, and only a null from it becomes NotFound. An
                // optional point never gets the fallback.
                return ctx.Optional ? NotFound : SceneObject(type, ctx.Identifier) ?? NotFound;
            }
            var items = ResolveAllCtx(ctx, element);
            if (type.IsArray)
            {
                var array = Array.CreateInstance(element, items.Count);
                for (var i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            var result = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            items.ForEach(x => result.Add(x));
            return result;
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            if (!type.IsGenericType)
            {
                return null;
            }
            var d = type.GetGenericTypeDefinition();
            return d == typeof(List<>) || d == typeof(IList<>) || d == typeof(IEnumerable<>) || d == typeof(IReadOnlyList<>) || d == typeof(ICollection<>)
                ? type.GetGenericArguments()[0]
                : null;
        }

        private List<object> ResolveAllCtx(InjectContext ctx, Type element)
        {
            var sub = new InjectContext { Container = this, MemberType = element, Identifier = ctx.Identifier, MemberName = ctx.MemberName, ObjectType = ctx.ObjectType, ObjectInstance = ctx.ObjectInstance, SourceType = ctx.SourceType };
            var result = new List<object>();
            foreach (var c in Sources(ctx.SourceType))
            {
                foreach (var b in c.Matches(element, sub))
                {
                    result.Add(c.Produce(b, element, sub, null));
                }
            }
            return result;
        }

        internal List<T> ResolveAllLocal<T>() => ResolveAllCtx(new InjectContext { Container = this, MemberType = typeof(T), SourceType = InjectSources.Local }, typeof(T)).Cast<T>().ToList();

        internal object Produce(Binding b, Type contract, InjectContext ctx, List<Arg> args)
        {
            var target = b.Concrete ?? (contract.IsInterface ? b.Contracts.FirstOrDefault(t => !t.IsAbstract && contract.IsAssignableFrom(t)) : null) ?? contract;
            if (!b.Shared)
            {
                return Create(b, target, ctx, args, null);
            }
            var cache = b.Create == null && b.Scope == ScopeKind.Single ? singles : b.Cache;
            if (cache.TryGetValue(target, out var existing))
            {
                return existing;
            }
            var result = Create(b, target, ctx, args, x => cache[target] = x);
            cache[target] = result;
            return result;
        }

        private object Create(Binding b, Type target, InjectContext ctx, List<Arg> args, Action<object> constructed)
        {
            if (!Building.Add((b, target)))
            {
                throw new ZenjectException("Found circular dependency when creating type '" + target.Name + "'" + Into(ctx));
            }
            try
            {
                var all = b.Args.Count == 0 ? args : (args ?? new List<Arg>()).Concat(b.Args).ToList();
                if (b.Create == null)
                {
                    return InstantiateInternal(target, all, constructed);
                }
                var outer = ctx.Constructed;
                ctx.Constructed = constructed;
                try
                {
                    return b.Create(target, ctx, all);
                }
                finally
                {
                    ctx.Constructed = outer;
                }
            }
            finally
            {
                Building.Remove((b, target));
            }
        }

        internal static object CallCreate(object factory, List<Arg> args)
        {
            var n = args?.Count ?? 0;
            var method = factory.GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.Namespace == "Zenject" && i.Name.StartsWith("IFactory`") && i.GetGenericArguments().Length == n + 1)
                .Select(i => i.GetMethod("Create"))
                .FirstOrDefault(m => m.GetParameters().Select((p, k) => p.ParameterType.IsAssignableFrom(args[k].Type) || args[k].Value == null).All(x => x));
            if (method == null)
            {
                throw new ZenjectException("Factory '" + factory.GetType().Name + "' has no IFactory with " + n + " parameters");
            }
            return method.Invoke(factory, BindingFlags.DoNotWrapExceptions, null, args?.Select(x => x.Value).ToArray(), null);
        }

        internal object InstantiateInternal(Type type, List<Arg> args, Action<object> constructed = null)
        {
            args = args == null ? null : new List<Arg>(args);
            // Zenject refuses to make a component with its plain instantiator and asks for a
            // prefab or InstantiateComponent instead. This stub puts the component on a new
            // GameObject, named after its type, under the default parent.
            if (typeof(Component).IsAssignableFrom(type))
            {
                return NewComponent(type, NewGameObject(type.Name, null), args);
            }
            object obj;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                obj = ScriptableObject.CreateInstance(type);
            }
            else
            {
                if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
                {
                    throw new ZenjectException("Unable to instantiate abstract type '" + type.Name + "'");
                }
                var info = InjectInfo.Get(type);
                if (info.Constructor == null)
                {
                    obj = Activator.CreateInstance(type);
                }
                else
                {
                    var values = info.ConstructorPoints.Select(p => ResolvePoint(p, type, null, args, out var v) ? v : p.HasDefault && p.Default != null ? p.Default : DefaultOf(p.Type)).ToArray();
                    obj = info.Constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, values, null);
                }
            }
            constructed?.Invoke(obj);
            InjectMembers(obj, type, args);
            return obj;
        }

        private static object DefaultOf(Type type) => type.IsValueType ? Activator.CreateInstance(type) : null;

        internal void InjectMembers(object obj, Type type, List<Arg> args)
        {
            var info = InjectInfo.Get(type);
            foreach (var p in info.Members)
            {
                if (p.Member != null && ResolvePoint(p, type, obj, args, out var value))
                {
                    if (p.Member is FieldInfo f)
                    {
                        f.SetValue(obj, value);
                    }
                    else
                    {
                        ((PropertyInfo)p.Member).SetValue(obj, value);
                    }
                }
            }
            foreach (var (method, points) in info.Methods)
            {
                var values = points.Select(p => ResolvePoint(p, type, obj, args, out var v) ? v : p.HasDefault && p.Default != null ? p.Default : DefaultOf(p.Type)).ToArray();
                method.Invoke(obj, BindingFlags.DoNotWrapExceptions, null, values, null);
            }
        }

        private bool ResolvePoint(InjectPoint p, Type objectType, object instance, List<Arg> args, out object value)
        {
            if (p.Attr?.Id == null && args != null)
            {
                var i = args.FindIndex(a => p.Type.IsAssignableFrom(a.Type));
                if (i >= 0)
                {
                    value = args[i].Value;
                    args.RemoveAt(i);
                    return true;
                }
            }
            var ctx = new InjectContext
            {
                Container = this,
                MemberType = p.Type,
                Identifier = p.Attr?.Id,
                MemberName = p.Name,
                ObjectType = objectType,
                ObjectInstance = instance,
                Optional = p.Attr?.Optional == true || p.HasDefault,
                SourceType = p.Attr?.Source ?? InjectSources.Any
            };
            value = TryResolveCtx(ctx);
            if (value != NotFound)
            {
                return true;
            }
            value = null;
            if (ctx.Optional)
            {
                return false;
            }
            throw new ZenjectException("Unable to resolve '" + Describe(p.Type, p.Attr?.Id) + "'" + Into(ctx));
        }

        private static string Describe(Type type, object id) => type.Name + (id != null ? "' with ID '" + id : "");

        private static string Into(InjectContext ctx) => ctx?.ObjectType != null ? " while building object with type '" + ctx.ObjectType.Name + "'" : "";

        internal static bool IsInjected(object o) => Injected.TryGetValue(o, out _);

        internal void InjectBehaviour(MonoBehaviour mb, List<Arg> args)
        {
            if (!IsInjected(mb))
            {
                Injected.AddOrUpdate(mb, null);
                InjectMembers(mb, mb.GetType(), args == null ? null : new List<Arg>(args));
            }
        }

        internal void InjectGameObject(GameObject go, Component target, List<Arg> args, bool contextRoot = false)
        {
            if (!contextRoot)
            {
                var context = go.GetComponents<GameObjectContext>().FirstOrDefault();
                if (context != null)
                {
                    if (!context.Installed)
                    {
                        context.Install(this, null, null);
                    }
                    return;
                }
            }
            // children first, bottom up, as Zenject does
            var t = go.transform;
            foreach (var child in Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray())
            {
                InjectGameObject(child.gameObject, target, args);
            }
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                if (!(mb is Context) && !(mb is MonoInstaller))
                {
                    InjectBehaviour(mb, mb == target ? args : null);
                }
            }
        }

        // A new GameObject is kept inactive until its component is injected; a component added to an existing active
        // one wakes and is enabled at once, before it is injected, as Unity's AddComponent does.
        internal Component NewComponent(Type type, GameObject go, List<Arg> args, Action<object> constructed = null, bool newObject = true)
        {
            var wasActive = newObject && go.activeSelf;
            if (wasActive)
            {
                go.SetActive(false);
            }
            try
            {
                var c = go.AddComponent(type);
                constructed?.Invoke(c);
                Injected.AddOrUpdate(c, null);
                InjectMembers(c, type, args);
                return c;
            }
            finally
            {
                if (wasActive)
                {
                    go.SetActive(true);
                }
            }
        }

        internal Component Existing(Component c, Type type)
        {
            if (c == null)
            {
                throw new ZenjectException("Could not find component of type '" + type.Name + "'");
            }
            if (c is MonoBehaviour mb)
            {
                InjectBehaviour(mb, null);
            }
            return c;
        }

        private Context NearestContext()
        {
            for (var c = this; c != null; c = c.ParentContainer)
            {
                if (c.Context != null)
                {
                    return c.Context;
                }
            }
            throw new ZenjectException("No context GameObject to search");
        }

        internal GameObject ContextRoot() => NearestContext().gameObject;

        internal Component FindInContext(Type type)
        {
            var context = NearestContext();
            var roots = context is SceneContext ? context.gameObject.scene.GetRootGameObjects() : new[] { context.gameObject };
            return roots.SelectMany(r => r.GetComponentsInChildren(type, true)).FirstOrDefault() ?? context.gameObject.GetComponentInChildren(type, true);
        }

        private Transform ParentFor(Binding b)
        {
            if (b?.Parent != null)
            {
                return b.Parent;
            }
            if (b?.Group == null)
            {
                return DefaultParent;
            }
            var group = DefaultParent != null ? DefaultParent.Find(b.Group) : GameObject.Find(b.Group)?.transform;
            if (group == null)
            {
                group = new GameObject(b.Group).transform;
                group.SetParent(DefaultParent, false);
            }
            return group;
        }

        internal GameObject NewGameObject(string name, Binding b)
        {
            var go = new GameObject(name);
            var parent = ParentFor(b);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        private static GameObject CopyPrefab(Object prefab, Transform parent, string name, out bool wasActive)
        {
            var source = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (source == null)
            {
                throw new ZenjectException("Prefab is null or not a GameObject");
            }
            wasActive = source.activeSelf;
            source.SetActive(false);
            GameObject copy;
            try
            {
                copy = Object.Instantiate(source, parent);
            }
            finally
            {
                source.SetActive(wasActive);
            }
            if (name != null)
            {
                copy.name = name;
            }
            return copy;
        }

        internal object PrefabComponent(Object prefab, Type type, List<Arg> args, Binding b)
        {
            var go = CopyPrefab(prefab, ParentFor(b), b?.Name, out var active);
            var c = go.GetComponentInChildren(type, true);
            if (c == null)
            {
                throw new ZenjectException("Could not find component of type '" + type.Name + "' on prefab '" + go.name + "'");
            }
            InjectGameObject(go, c, args);
            if (active)
            {
                go.SetActive(true);
            }
            return c;
        }

        internal DiContainer SubByInstaller(Type installerType, List<Arg> args, bool withKernel)
        {
            var sub = CreateSubContainer();
            ((InstallerBase)sub.InstantiateInternal(installerType, args)).InstallBindings();
            sub.ResolveRoots(withKernel, false);
            return sub;
        }

        internal (DiContainer, Action) SubByPrefab(Object prefab, Type installerType, List<Arg> args, Binding b)
        {
            var go = CopyPrefab(prefab, ParentFor(b), b.Name, out var active);
            var context = go.GetComponents<GameObjectContext>().FirstOrDefault() ?? go.AddComponent<GameObjectContext>();
            context.Install(this, installerType, args);
            // A blank prefab holds the component it is resolved for, bound in its context as the asset's ZenjectBinding does.
            var sub = context.Container;
            sub.Flush();
            if (b.Contracts.Count == 1 && !sub.bindings.ContainsKey(b.Contracts[0]) && go.IsPlaceholder && typeof(Component).IsAssignableFrom(b.Contracts[0]) && go.GetComponent(b.Contracts[0]) is Component own)
            {
                if (!IsInjected(own))
                {
                    sub.Inject(own);
                }
                sub.Bind(own.GetType()).FromInstance(own);
            }
            return (context.Container, active ? () => go.SetActive(true) : null);
        }

        internal void ResolveRoots(bool withKernel, bool kernelFirst)
        {
            Flush();
            if (withKernel && kernelFirst)
            {
                Kernel.Collect();
            }
            foreach (var b in finalized.Where(x => x.NonLazy).ToArray())
            {
                var contract = b.Contracts.FirstOrDefault() ?? b.Concrete;
                Produce(b, contract, new InjectContext { Container = this, MemberType = contract, Identifier = b.Id }, null);
            }
            if (withKernel && !kernelFirst)
            {
                Kernel.Collect();
            }
        }

        internal int OrderOf(object o)
        {
            for (var c = this; c != null; c = c.ParentContainer)
            {
                foreach (var p in c.executionOrder)
                {
                    if (p.Key.IsInstanceOfType(o))
                    {
                        return p.Value;
                    }
                }
            }
            return 0;
        }
    }
}
