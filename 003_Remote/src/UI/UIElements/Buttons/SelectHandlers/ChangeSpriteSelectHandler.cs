/*
 * Swaps an Image between a serialized selected sprite and the sprite it had at Awake, which is
 * kept as the unselected one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.UIElements.Buttons.SelectHandlers
{
    public class ChangeSpriteSelectHandler : AbstractSelectedHandler
    {
        [SerializeField] private Image imgContainer;
        [SerializeField] private Sprite selectedSprite;
        private Sprite unselectedSprite;

        private void Awake()
        {
            unselectedSprite = imgContainer.sprite;
        }

        public override void DoSelect(bool isSelected)
        {
            imgContainer.sprite = isSelected ? selectedSprite : unselectedSprite;
        }
    }
}
