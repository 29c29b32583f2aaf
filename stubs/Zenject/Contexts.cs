// Zenject stand-in (replaces Extenject): kernels, Project/Scene/GameObject contexts and ZenjectSceneLoader (the start program's hooks).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Zenject
{
    internal class Kernel
    {
        private readonly DiContainer container;
        private readonly List<Kernel> children = new List<Kernel>();
        private List<IInitializable> initializables;
        private List<ITickable> tickables;
        private List<IFixedTickable> fixedTickables;
        private List<ILateTickable> lateTickables;
        private List<IDisposable> disposables;
        private bool initialized;
        private bool disposed;

        internal Kernel(DiContainer container)
        {
            this.container = container;
        }

        private List<T> Sorted<T>() => container.ResolveAllLocal<T>().OrderBy(x => container.OrderOf(x)).ToList();

        internal void Collect()
        {
            tickables = Sorted<ITickable>();
            fixedTickables = Sorted<IFixedTickable>();
            lateTickables = Sorted<ILateTickable>();
            initializables = Sorted<IInitializable>();
            disposables = Sorted<IDisposable>();
        }

        internal void AddChild(Kernel kernel)
        {
            children.Add(kernel);
            if (initialized)
            {
                kernel.Initialize();
            }
        }

        /// <summary>
        /// Each call's exception is logged and the loop moves on to the remaining items. Zenject's
        /// initialize step instead rethrows such an exception wrapped in a ZenjectException.
        /// </summary>
        private static void Run<T>(IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items.ToArray())
            {
                try
                {
                    action(item);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal void Initialize()
        {
            if (initialized || initializables == null)
            {
                return;
            }
            initialized = true;
            Run(initializables, x => x.Initialize());
            Run(children, x => x.Initialize());
        }

        internal void Tick()
        {
            if (initialized && !disposed)
            {
                Run(tickables, x => x.Tick());
                Run(children, x => x.Tick());
            }
        }

        internal void FixedTick()
        {
            if (initialized && !disposed)
            {
                Run(fixedTickables, x => x.FixedTick());
                Run(children, x => x.FixedTick());
            }
        }

        internal void LateTick()
        {
            if (initialized && !disposed)
            {
                Run(lateTickables, x => x.LateTick());
                Run(children, x => x.LateTick());
            }
        }

        internal void Dispose()
        {
            if (disposed || disposables == null)
            {
                return;
            }
            disposed = true;
            Run(disposables, x => x.Dispose());
            Run(children, x => x.Dispose());
        }
    }

    public abstract class Context : MonoBehaviour
    {
        public DiContainer Container { get; private set; }

        public List<MonoInstaller> Installers { get; } = new List<MonoInstaller>();

        public List<ScriptableObjectInstaller> ScriptableObjectInstallers { get; } = new List<ScriptableObjectInstaller>();

        internal bool Installed => DiContainer.IsInjected(this);

        internal void Setup(DiContainer container, Transform defaultParent)
        {
            container.InjectWith(this, null);
            Container = container;
            container.Context = this;
            container.DefaultParent = defaultParent;
        }

        internal void InstallAll(Type installerType, List<Arg> args, IEnumerable<GameObject> roots)
        {
            if (installerType != null && !typeof(MonoInstaller).IsAssignableFrom(installerType))
            {
                ((InstallerBase)Container.InstantiateInternal(installerType, args)).InstallBindings();
            }
            foreach (var so in ScriptableObjectInstallers.Where(x => x != null))
            {
                Container.Inject(so);
                so.InstallBindings();
            }
            foreach (var binding in roots.SelectMany(r => r.GetComponentsInChildren<ZenjectBinding>(true)))
            {
                binding.Install(Container);
            }
            var monos = (this is GameObjectContext ? new List<MonoInstaller>() : Installers.Where(x => x != null)).Concat(GetComponents<MonoInstaller>()).Distinct().ToList();
            if (installerType != null && typeof(MonoInstaller).IsAssignableFrom(installerType) && !monos.Any(installerType.IsInstanceOfType))
            {
                monos.Add((MonoInstaller)gameObject.AddComponent(installerType));
            }
            foreach (var mono in monos.Where(x => x.enabled))
            {
                var forArgs = installerType == null || installerType.IsInstanceOfType(mono);
                Container.InjectWith(mono, forArgs ? args : null);
                mono.InstallBindings();
            }
            foreach (var root in roots)
            {
                Container.InjectGameObject(root, null, null, root == gameObject);
            }
            Container.ResolveRoots(true, true);
        }

        private void Start()
        {
            if (Installed)
            {
                Container.Kernel.Initialize();
            }
        }

        private void Update()
        {
            if (Installed)
            {
                Container.Kernel.Tick();
            }
        }

        private void FixedUpdate()
        {
            if (Installed)
            {
                Container.Kernel.FixedTick();
            }
        }

        private void LateUpdate()
        {
            if (Installed)
            {
                Container.Kernel.LateTick();
            }
        }

        private void OnDestroy()
        {
            if (Installed)
            {
                Container.Kernel.Dispose();
            }
        }
    }

    public class ProjectContext : Context
    {
        private static ProjectContext instance;
        private bool initialized;

        public static bool HasInstance => instance != null;

        public static ProjectContext Instance
        {
            get
            {
                if (instance == null)
                {
                    // Zenject first looks for a ProjectContext prefab in Resources and installs it
                    // right away. This stub always builds a blank object and leaves installing to
                    // EnsureIsInitialized.
                    var go = Object.Instantiate(GameObject.Placeholder("ProjectContext"));
                    go.name = "ProjectContext";
                    Object.DontDestroyOnLoad(go);
                    instance = go.AddComponent<ProjectContext>();
                    instance.Setup(new DiContainer(), go.transform);
                    instance.Container.Bind<ZenjectSceneLoader>().AsSingle();
                }
                return instance;
            }
        }

        /// <summary>
        /// In Zenject this does nothing, because the Instance getter has already installed. Here it
        /// is the one place where the project's bindings are installed and its kernel is
        /// initialized, and it runs only once.
        /// </summary>
        public void EnsureIsInitialized()
        {
            if (!initialized)
            {
                initialized = true;
                InstallAll(null, null, new[] { gameObject });
                Container.Kernel.Initialize();
            }
        }

        public static void Reset()
        {
            if (instance != null)
            {
                Object.DestroyImmediate(instance.gameObject);
            }
            instance = null;
            ZenjectSceneLoader.Registered.Clear();
            ZenjectSceneLoader.Pending.Clear();
        }
    }

    public class SceneContext : Context
    {
        internal void Run(Action<DiContainer> extraBindings)
        {
            var project = ProjectContext.Instance;
            project.EnsureIsInitialized();
            Setup(project.Container.CreateSubContainer(), null);
            Container.BindInstance(this);
            extraBindings?.Invoke(Container);
            InstallAll(null, null, gameObject.scene.GetRootGameObjects());
            // Zenject initializes a scene's kernel in its Start. Here that happens at once, at the
            // end of Run, so the later Start finds the kernel already initialized and returns.
            Container.Kernel.Initialize();
        }
    }

    public class GameObjectContext : Context
    {
        internal void Install(DiContainer parent, Type installerType, List<Arg> args)
        {
            Setup(parent.CreateSubContainer(), transform);
            Container.BindInstance(this);
            InstallAll(installerType, args, new[] { gameObject });
        }
    }

    public class ZenjectSceneLoader
    {
        internal static readonly Dictionary<string, Action<SceneContext>> Registered = new Dictionary<string, Action<SceneContext>>();
        internal static readonly List<(string Scene, Action<DiContainer> Extra)> Pending = new List<(string, Action<DiContainer>)>();
        private static bool hooked;

        public static void RegisterScene(string sceneName, Action<SceneContext> addInstallers)
        {
            Hook();
            Registered[sceneName] = addInstallers;
        }

        public void LoadScene(string sceneName, LoadSceneMode loadMode = LoadSceneMode.Single, Action<DiContainer> extraBindings = null)
        {
            Hook();
            Pending.Add((sceneName, extraBindings));
            SceneManager.LoadScene(sceneName, loadMode);
        }

        private static void Hook()
        {
            if (!hooked)
            {
                hooked = true;
                SceneManager.sceneLoaded += OnSceneLoaded;
            }
        }

        /// <summary>
        /// Zenject takes a scene's SceneContext from the scene itself. Here one is made on load,
        /// but only for a scene that LoadScene queued or RegisterScene named. Any other scene gets
        /// no context and no injection.
        /// </summary>
        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            var i = Pending.FindIndex(p => p.Scene == scene.name);
            if (i < 0 && !Registered.ContainsKey(scene.name))
            {
                return;
            }
            Action<DiContainer> extra = null;
            if (i >= 0)
            {
                extra = Pending[i].Extra;
                Pending.RemoveAt(i);
            }
            try
            {
                var go = Object.Instantiate(GameObject.Placeholder("SceneContext"));
                go.name = "SceneContext";
                var context = go.AddComponent<SceneContext>();
                if (Registered.TryGetValue(scene.name, out var addInstallers))
                {
                    addInstallers?.Invoke(context);
                }
                context.Run(extra);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
