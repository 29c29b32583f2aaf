/*
 * A badge that shows a challenge count, with a special style for zero and an optional manager
 * sprite.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI.UIElements
{
    public class UserChallengeCounter : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI text = default;
        [SerializeField] private Image backgroundImg = default;
        [SerializeField] private CanvasGroup canvasGroup = default;
        [SerializeField] private Sprite managerSprite = default;
        
        private int count;
        private bool isManager;

        public int Count
        {
            get => count;
            set
            {
                count = value;

                // Zero shows X with fixed colors and reduced alpha; other values change only the
                // text, so that styling stays after a later nonzero count.
                if (count == 0)
                {
                    text.text = "X";
                    backgroundImg.color = new Color32(255, 232, 80, 255);
                    canvasGroup.alpha = 0.67f;
                    text.color = new Color32(7, 157, 167, 255);
                }
                else
                {
                    // For example, 7 shows 7 and 120 shows >99; negative values show their digits
                    // with the minus sign.
                    text.text = count > 99 ? ">99" : count.ToString();
                }
            }
        }

        public bool IsManager
        {
            set
            {
                // Setting false keeps the current sprite.
                if (value)
                {
                    backgroundImg.sprite = managerSprite;
                }
                isManager = value;
            }
        }
    }
}
