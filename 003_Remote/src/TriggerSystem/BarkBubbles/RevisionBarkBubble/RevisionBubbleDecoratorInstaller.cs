/*
 * Adds revision controls by instantiating the configured button panel prefab through the
 * container, as a child of the injected bubble transform.
 */
using Installers;
using UnityEngine;
using Zenject;

namespace TriggerSystem.BarkBubbles.RevisionBarkBubble
{
    public class RevisionBubbleDecoratorInstaller : Installer<RevisionBubbleDecoratorInstaller>
    {
        [Inject] private PlayModeInstaller.Settings settings;
        [Inject] private Transform transform;

        public override void InstallBindings()
        {
            Container.InstantiatePrefab(settings.RevisionBubbleButtonPanel, transform);
        }
    }
}
