/*
 * Zenject installer that receives DebugSettings and binds nothing.
 */
using UnityEngine;
using Zenject;

namespace Installers
{
public class DebugInstaller : Installer<DebugInstaller> {
    [Inject] DebugSettings settings;
    public override void InstallBindings () {
    }
}
}
