/*
 * Banner that slides in to report lost connectivity and slides out after reporting that it is
 * back. Start places the panel at the hidden offset and animates it in. HidePopup swaps the text,
 * tints the panel and then destroys the banner's GameObject. Instances come from the nested
 * Zenject factory.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zenject;

namespace UI.UIElements.Popup
{
    public class NoInternetPopupView : MonoBehaviour
    {
        #region Constants

        private const float TIME_TO_HIDE = 0.5f;
        /// <summary>
        /// Anchored Y used as the off-screen position, both before showing and after hiding.
        /// </summary>
        private const float HIDDEN_Y_POS = -60f;

        #endregion

        #region Public Fields
        
        public TextMeshProUGUI InternetRestoredText;
        public TextMeshProUGUI NoInternetText;
        public RectTransform Panel;
        
        #endregion

        #region Unity Lifecycle Methods

        public void Start()
        {
            var panelPosition = Panel.anchoredPosition;
            // Only Y is moved, so the panel keeps its horizontal anchoring.
            Panel.anchoredPosition = new Vector2(panelPosition.x, HIDDEN_Y_POS);
            ShowPopup();
        }

        #endregion

        #region Unity Methods
        
        private void ShowPopup()
        {
            // Slides to Y = -2 over one second.
            Panel.DOAnchorPosY(-2f, 1);
            NoInternetText.gameObject.SetActive(true);

        }
        
        internal void HidePopup()
        {
            NoInternetText.gameObject.SetActive(false);
            InternetRestoredText.gameObject.SetActive(true);

            var panelImage = Panel.GetComponent<UnityEngine.UI.Image>();
            // Keeps the panel's current alpha so that only the colour changes.
            var restoredColor = new Color(0, 255, 0, panelImage.color.a);

            // Runs for 2.6 seconds in all: 0.1 s colour change, 2 s hold, 0.5 s slide to the
            // hidden position, then destruction.
            DOTween.Sequence()
                .Append(panelImage.DOColor(restoredColor, 0.1f))
                .AppendInterval(2)
                .Append(Panel.DOAnchorPosY(HIDDEN_Y_POS, TIME_TO_HIDE))
                .AppendCallback(delegate
                {
                    Destroy(gameObject);
                });
        }
        
        #endregion

        #region Installer

        public class Factory : PlaceholderFactory<NoInternetPopupView>
        {
        }
        
        #endregion
    }
}
