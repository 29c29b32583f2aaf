/*
 * Conclusion bubble view that, once injected, runs the base setup and shows the entry's latest
 * student text. The text is null when the entry has no revision, and the colours come from
 * serialized fields.
 */
using Remote.WebServices.Responses.DataModels;
using TriggerSystem.BarkBubbles.PlayBarkBubble;
using UI;
using UnityEngine;
using UnityEngine.Serialization;
using Worlds.Interfaces;
using Zenject;

namespace TriggerSystem.BarkBubbles.ConclusionBubble
{
    public class ConclusionBubbleView : FullScreenBubbleView
    {
        /// <summary>
        /// Keeps values that were serialized under the field name color.
        /// </summary>
        [FormerlySerializedAs("color")]
        [SerializeField] private Color buttonColor;
        [SerializeField] private Color labelColor;

        [Inject]
        public void Construct(TextEntry textEntry, IUIManager uiManager, IWorld world)
        {
            Construct(uiManager, world);
            Text = textEntry.Latest()?.StudentText;
        }

        public override Color ButtonColor => buttonColor;
        public override Color LabelColor => labelColor;

        public class Factory : PlaceholderFactory<TextEntry, IPlayBubble>
        {
        }
    }
}
