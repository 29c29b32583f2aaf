/*
 * Inspector-editable debug switches, prefabs and a console reference; the class holds data only
 * and has no behavior.
 */
using System;
using DevConsole;
using UnityEngine;

namespace Installers
{
[Serializable]
public class DebugSettings {
    public bool DebugChainableMode;

    public GameObject DebugRoadPrefab;

    public bool InjectMiniProfiler;

    public GameObject MiniProfilerPrefab;
    public bool DebugSubworlds;

    public GameObject DeviceConsolePrefab;

    public bool DebugHideTutorial;
    
    public DevConsole.Console DevConsole;
}
}
