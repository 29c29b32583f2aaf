/*
 * Creates the editor's bark bubble canvas for a bubble style. It instantiates the matching prefab
 * from the world-editing settings through the dependency container, so the prefab's components are
 * injected as they are created.
 */
using Installers;
using UnityEngine;
using Zenject;

namespace TriggerSystem.BarkBubbles
{
    public class EditBarkBubbleFactory
    {
        private readonly DiContainer container;
        private readonly WorldEditingInstaller.Settings settings;

        [Inject]
        public EditBarkBubbleFactory(DiContainer container, WorldEditingInstaller.Settings settings)

        {
            this.container = container;
            this.settings = settings;
        }

        public Canvas Create(BubbleStyle style)
        {
            switch (style)
            {
                case BubbleStyle.UniqueBubble:
                    return container.InstantiatePrefabForComponent<Canvas>(settings.UniqueBubble);
                // Decoration bubbles use the settings' ObjectBubble prefab.
                case BubbleStyle.DecorationBubble:
                    return container.InstantiatePrefabForComponent<Canvas>(settings.ObjectBubble);
                case BubbleStyle.NpcBubble:
                    return container.InstantiatePrefabForComponent<Canvas>(settings.NpcBubble);
                default:
                    // Any style not listed above falls back to the unique bubble prefab instead of
                    // failing.
                    return container.InstantiatePrefabForComponent<Canvas>(settings.UniqueBubble);
            }
        }
    }
}
