using TriggerSystem.Triggers;
using UnityEngine;
using Zenject;

namespace TriggerSystem.Factories
{
    /// <summary>
    /// Zenject placeholder with no arguments. Create forwards to the bound factory.
    /// </summary>
    public class ExitPlayModeTriggerResultFactory : PlaceholderFactory<TriggerData.TriggerResultData>
    {
    }
}
