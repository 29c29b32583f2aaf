/*
 * Hosts a scrollable panel of world-object or NPC buttons. A button is shown by reparenting it
 * under ContentTransform, and hidden by deactivating it and moving it up to that transform's
 * parent, so the same transforms are reused rather than destroyed. Colorize tints the background
 * and both filter bars from the shared palette.
 */
using System.Collections;
using System.Collections.Generic;
using Constants;
using UI.Behaviors.DynamicColors;
using UnityEngine;
using UnityEngine.UI;

namespace UI.UIElements.MetadataPanel
{
    public class WorldMetaButtonPanel : MonoBehaviour
    {
        public enum WorldMetaButtonPanelType
        {
            Worldobject,
            NPC
        }

        public WorldMetaButtonPanelType PanelType;

        [Tooltip("The buttons are children of ContentTransform; hidden buttons wait in its parent")]
        public Transform ContentTransform;
        public ScrollRect ScrollView;

        public GraphicsColorChanger BackgroundColorizer;
        public GraphicsColorChanger FilterBarColorizer;
        public GraphicsColorChanger FilterObjectBarColorizer;
        public Sprite RoundCorners;

        /// <summary>
        /// Looked up on every access, so it is null when the scroll view has no
        /// ScrollRectOcclusion.
        /// </summary>
        public ScrollRectOcclusion RectOcclusion => ScrollView.GetComponent<ScrollRectOcclusion>();

        public void Colorize(ApplicationColors background, ApplicationColors filterObjectBar, ApplicationColors filterBar)
        {
            // Each enum value indexes ColorPalette.ALL_COLORS, so the palette order must match
            // ApplicationColors.
            BackgroundColorizer.ChangeColor(ColorPalette.ALL_COLORS[(int) background]);
            FilterObjectBarColorizer.ChangeColor(ColorPalette.ALL_COLORS[(int) filterObjectBar]);
            FilterBarColorizer.ChangeColor(ColorPalette.ALL_COLORS[(int) filterBar]);
        }

        public void AddButton(Transform button)
        {
            button.SetParent(ContentTransform, false);
        }

        public void AddButtonList(List<Transform> buttons)
        {
            buttons.ForEach(AddButton);
        }

        public IEnumerator DisableButtons()
        {
            // Always takes child 0, because reparenting removes it from ContentTransform and the
            // rest shift down; the loop ends when none are left.
            while (ContentTransform.childCount > 0)
            {
                Transform button = ContentTransform.GetChild(0);
                button.gameObject.SetActive(false);
                button.SetParent(ContentTransform.parent, false);
            }

            yield return null;
        }

        public IEnumerator EnableButtons(List<Transform> buttons)
        {
            foreach (var button in buttons)
            {
                AddButton(button);
                button.gameObject.SetActive(true);
            }

            yield return new WaitForEndOfFrame();
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform) ContentTransform);
        }
    }
}
