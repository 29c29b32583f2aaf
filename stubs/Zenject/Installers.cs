// Zenject stand-in (replaces Extenject): installers (plain, MonoBehaviour and ScriptableObject ones).
using UnityEngine;

namespace Zenject
{
    public interface IInstaller
    {
        bool IsEnabled { get; }

        void InstallBindings();
    }

    public abstract class InstallerBase : IInstaller
    {
        [Inject]
        private DiContainer container = null;

        protected DiContainer Container => container;

        public virtual bool IsEnabled => true;

        public abstract void InstallBindings();
    }

    public abstract class Installer : InstallerBase
    {
    }

    public abstract class Installer<TDerived> : Installer where TDerived : Installer<TDerived>
    {
        public static void Install(DiContainer container) => container.Instantiate<TDerived>().InstallBindings();
    }

    public class MonoInstallerBase : MonoBehaviour, IInstaller
    {
        [Inject]
        protected DiContainer Container { get; set; }

        public virtual bool IsEnabled => enabled;

        public virtual void InstallBindings()
        {
        }
    }

    public class MonoInstaller : MonoInstallerBase
    {
    }

    public class ScriptableObjectInstallerBase : ScriptableObject, IInstaller
    {
        [Inject]
        protected DiContainer Container { get; set; }

        public virtual bool IsEnabled => true;

        public virtual void InstallBindings()
        {
        }
    }

    public class ScriptableObjectInstaller : ScriptableObjectInstallerBase
    {
    }

    /// <summary>
    /// The body is empty here, whereas Zenject's version adds static InstallFromResource methods
    /// that load the asset from Resources and install it.
    /// </summary>
    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived>
    {
    }
}
