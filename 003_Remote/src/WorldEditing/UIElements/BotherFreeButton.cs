/*
 * A clickable image that asks the injected WEUIManager to toggle bother-free mode and swaps its
 * own sprite when the manager raises its start or stop event. The click only makes the request,
 * and the sprite changes only in the two event handlers.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace WorldEditing.UIElements
{
    public class BotherFreeButton : MonoBehaviour, IPointerClickHandler
    {
        private WEUIManager uiManager;

        public Sprite ToggledSprite;
        private Sprite regularSprite;
        private Image btnImage;

        [Inject]
        private void Construct(WEUIManager uiManager)
        {
            this.uiManager = uiManager;
            uiManager.StartBotherFreeMode += OnBotherFreeMode;
            uiManager.StopBotherFreeMode += OnStopBotherFreeMode;
            btnImage = GetComponent<Image>();
            // The sprite the Image has at injection is kept so OnStopBotherFreeMode can restore it
            // after ToggledSprite has been shown.
            regularSprite = btnImage.sprite;
        }

        private void OnBotherFreeMode(object sender, System.EventArgs e)
        {
            btnImage.sprite = ToggledSprite;
        }

        private void OnStopBotherFreeMode(object sender, System.EventArgs e)
        {
            btnImage.sprite = regularSprite;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            uiManager.ChangeBotherFreeMode();
        }
    }
}
