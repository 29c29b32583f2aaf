/*
 * Side panel that scrolls a challenge list to a category when that category's button is pressed
 * and hides buttons whose category is hidden. Buttons and categories are paired by array index, so
 * both arrays need the same order and categoryButtons must not be longer than categories.
 */
using System;
using DG.Tweening;
using UI.UIElements.Challenges;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Visual
{
    public class ChallengesSidePanel : MonoBehaviour
    {
        [SerializeField] private ChallengeGroup[] categories;
        [SerializeField] private Button[] categoryButtons;
        [SerializeField] private RectTransform content;
        [SerializeField] private float animationLength = 0.4f;
        [SerializeField] private RectTransform scrollView;
        [SerializeField] private float topPadding = 64;

        public void Awake()
        {
            foreach (var category in categories)
            {
                category.GroupShownEvent += OnUpdateGroupVisibility;
                category.GroupHiddenEvent += OnUpdateGroupVisibility;
            }

            foreach (var button in categoryButtons)
            {
                // The index is looked up at click time from the captured button.
                button.onClick.AddListener(() => { ScrollToGroup(Array.IndexOf(categoryButtons, button)); });
            }
        }

        public void ScrollToGroup(int index)
        {
            // Places the group's top, less the padding, at the view's top, capped at the furthest
            // scroll; e.g. a group at y -500 with padding 64 gives 436, and with content 1200 and
            // view 800 the cap of 400 is used.
            var yPos = (categories[index].transform.localPosition.y + topPadding) * -1;
            var limitYPos = content.rect.height - scrollView.rect.height;
            content.DOLocalMoveY(yPos < limitYPos ? yPos : limitYPos, animationLength);
        }

        public void OnUpdateGroupVisibility(object sender, EventArgs e)
        {
            var idx = 0;
            foreach (var btn in categoryButtons)
            {
                // Each button mirrors whether its paired category object is active.
                btn.gameObject.SetActive(categories[idx].gameObject.activeSelf);
                idx++;
            }
        }
    }
}
