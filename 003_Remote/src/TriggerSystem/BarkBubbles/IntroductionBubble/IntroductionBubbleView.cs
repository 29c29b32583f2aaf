/*
 * Introduction bubble view that, once injected, runs the base setup, shows the active sub-world's
 * name as a chapter label and shows the entry's latest student text, which is null when there is
 * no revision.
 */
using Remote.WebServices.Responses.DataModels;
using TMPro;
using TriggerSystem.BarkBubbles.PlayBarkBubble;
using UI;
using UnityEngine;
using UnityEngine.Serialization;
using Worlds.Interfaces;
using Zenject;

namespace TriggerSystem.BarkBubbles.IntroductionBubble
{
    public class IntroductionBubbleView : FullScreenBubbleView
    {
        [Header("Texts")]
        [SerializeField] private TextMeshProUGUI chapterText;
        [FormerlySerializedAs("color")]
        [SerializeField] private Color buttonColor;
        [SerializeField] private Color labelColor;
        private IWorld world;

        [Inject]
        public void Construct(TextEntry textEntry, IWorld world, IUIManager uiManager)
        {
            Construct(uiManager, world);

            // A sub-world that still carries the localized default name for new sub-worlds gets no
            // visible chapter label; the name is still written into the hidden field.
            if (world.ActiveSubWorld.Name == I2.Loc.LocalizationManager.GetTranslation("New_subworld_name"))
            {
                chapterText.gameObject.SetActive(false);
            }

            chapterText.text = world.ActiveSubWorld.Name;
            Text = textEntry.Latest()?.StudentText;
        }

        public override Color ButtonColor => buttonColor;
        public override Color LabelColor => labelColor;

        public class Factory : PlaceholderFactory<TextEntry, IPlayBubble>
        {
        }
    }
}
