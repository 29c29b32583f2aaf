/*
 * Menu button for one LightStyle value that shows its selection state on the background image.
 * Awake stores the resting anchored Y of the background. Start then applies the initial state from
 * IsSelected, and later selection changes come through the BaseMenuBtn overrides. A selected
 * button turns yellow and slides back to its resting Y. A deselected button turns blue and rises 2
 * units above it.
 */
using DG.Tweening;
using UI.UIElements.ButtonMenu;
using UnityEngine;
using UnityEngine.UI;
using Worlds.Data;

namespace WorldEditing.UIElements.Subworld
{
    public class LightStyleBtn : BaseMenuBtn<LightStyle>
    {
        public Image BackgroundImage;

        public Image Icone;
        private RectTransform backgroundRectTransform;
        /// <summary>
        /// Recorded in Awake before any tween runs, so both tweens measure from the same base.
        /// </summary>
        private float originPosY;


        private void Awake()
        {
            backgroundRectTransform = BackgroundImage.GetComponent<RectTransform>();
            originPosY = backgroundRectTransform.anchoredPosition.y;
        }
        
        private void Start()
        {
            if (IsSelected)
            {
                DoSelectImplementation();
            }
            else
            {
                DoDeselectImplementation();
            }
        }

        protected override void DoSelectImplementation()
        {
            IsSelected = true;
            BackgroundImage.color = new Color32(255, 240, 140, 255);
            // 0.1 s tween back to the stored base, e.g. from 12 back to 10.
            backgroundRectTransform.DOAnchorPosY(originPosY, 0.1f);
        }

        protected override void DoDeselectImplementation()
        {
            IsSelected = false;
            BackgroundImage.color = new Color32(3, 164, 224, 255);
            // A raised offset relative to the base, e.g. a base of 10 moves to 12.
            backgroundRectTransform.DOAnchorPosY(originPosY + 2, 0.1f);
        }
    }
}
