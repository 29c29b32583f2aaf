/*
 * When DebugSettings is bound, instantiates debug prefabs through the DI container. The device
 * console is always created and the mini profiler only when InjectMiniProfiler is set. Without
 * settings, nothing is created.
 */
using Installers;
using Zenject;

namespace DebugSpecific
{
	public class DebugWidgetsController
	{
		public DebugWidgetsController(DiContainer diContainer, [InjectOptional]DebugSettings debugSettings)
		{
			if (debugSettings != null)
			{
				if (debugSettings.InjectMiniProfiler)
				{
					diContainer.InstantiatePrefab(debugSettings.MiniProfilerPrefab);
				}

				diContainer.InstantiatePrefab(debugSettings.DeviceConsolePrefab);
			}
		}
	}
}
