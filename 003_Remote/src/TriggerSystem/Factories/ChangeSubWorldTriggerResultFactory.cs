/*
 * Zenject placeholder factory mapping a sub-world ID to trigger-result data.
 */
using TriggerSystem.Triggers;
using UnityEngine;
using Zenject;

namespace TriggerSystem.Factories
{
    public class ChangeSubWorldTriggerResultFactory : PlaceholderFactory<int, TriggerData.TriggerResultData>
    {
    }
}
