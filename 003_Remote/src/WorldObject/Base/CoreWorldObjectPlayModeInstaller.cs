/*
 * Adds no bindings, so play-mode objects get only the shared core bindings.
 */
using Zenject;

namespace WorldObject.Base
{
    public class CoreWorldObjectPlayModeInstaller : Installer<CoreWorldObjectPlayModeInstaller>
    {
        public override void InstallBindings()
        {
        }
    }
}
