/*
 * Button for one subworld in the island jumper strip. Its factory passes the subworld model and
 * whether it is the last one; construction fills in the one-based number and the name, and hides
 * the left arrow on the first island and the right arrow on the last. IsSelected marks the island
 * the player is on with the person object and the selected tint, and IsOpen shows or hides the
 * info and arrows, keeping the selected button visible when closed. Clicking an unselected island
 * flags the jump in the play mode model and asks the world to switch subworld.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Worlds.Interfaces;
using Zenject;

namespace PlayMode.IslandJumper
{
    public class IslandJumperBtn : MonoBehaviour, IPointerClickHandler
    {
        public class Factory : PlaceholderFactory<ISubworldButtonModel, bool, IslandJumperBtn>
        {
        }

        [SerializeField]
        private GameObject leftArrow;
        [SerializeField]
        private GameObject rightArrow;
        [SerializeField]
        private Image islandImg;
        [SerializeField]
        private TextMeshProUGUI numberField;
        [SerializeField]
        private TextMeshProUGUI titleField;
        [SerializeField]
        private CanvasGroup infoCanvas;
        [SerializeField]
        private CanvasGroup mainCanvas;
        [SerializeField]
        private GameObject person;
        private static readonly Color32 UnselectedColor = new Color32(0x03, 0xA4, 0xE0, 0xFF);
        private static readonly Color32 SelectedColor = new Color32(0xE9, 0xD4, 0x49, 0xFF);

        private bool isLast;
        private bool isOpen;
        private bool isSelected;

        private PlayModeStateModel model;

        private IWorld world;
        public ISubworldButtonModel Subworld { get; private set; }

        [Inject]
        private void Construct(ISubworldButtonModel subworld, bool isLast, IWorld world, PlayModeStateModel model)
        {
            Subworld = subworld;
            this.isLast = isLast;
            this.world = world;
            // OrderPosition is zero-based, so position 0 shows as 1.
            numberField.text = (subworld.OrderPosition + 1).ToString();
            titleField.text = subworld.Name;
            this.model = model;

            if (isLast)
            {
                rightArrow.SetActive(false);
            }

            if (subworld.OrderPosition == 0)
            {
                leftArrow.SetActive(false);
            }
        }

        public bool IsSelected
        {
            set
            {
                isSelected = value;
                person.SetActive(isSelected);
                islandImg.color = isSelected ? SelectedColor : UnselectedColor;
            }
        }

        public bool IsOpen
        {
            set
            {
                isOpen = value;
                infoCanvas.gameObject.SetActive(isOpen);

                // The check reads isSelected, so IsSelected needs setting before IsOpen. Closed
                // unselected buttons are hidden with alpha reset to 0, so the next open fades them
                // in from transparent.
                if(!isOpen && !isSelected)
                {
                    mainCanvas.alpha = 0;
                    gameObject.SetActive(false);
                    return;
                }

                gameObject.SetActive(true);
                mainCanvas.DOFade(1, 0.2f);

                // The arrows follow the open state, but the edge arrows stay hidden on the first
                // and last islands.
                if(!isLast)
                {
                    rightArrow.SetActive(value);
                }

                if(Subworld.OrderPosition != 0)
                {
                    leftArrow.SetActive(value);
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicking the island already selected does nothing.
            if (isSelected)
            {
                return;
            }
            // Set before the switch so code reading the model during it, such as
            // SpawnPlayerCommand, puts the player at PassageSW's spawn point.
            model.IsJumpingIsland = true;
            world.SwitchSubWorld(Subworld.ID);
        }
    }
}
