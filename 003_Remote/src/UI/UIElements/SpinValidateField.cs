/*
 * Shows one of three states (spinning, correct or wrong) by cross-fading canvas groups.
 * currentCanvas names the group last shown and mainTween holds its fade-in.
 */
using DG.Tweening;
using UnityEngine;

namespace UI.UIElements
{
    public class SpinValidateField : MonoBehaviour
    {
        [SerializeField] private CanvasGroup correctImg;

        [SerializeField] private CanvasGroup spinImg;

        [SerializeField] private CanvasGroup wrongImg;

        private CanvasGroup currentCanvas;

        private Tween mainTween;

        private void Start()
        {
            correctImg.alpha = 0;
            wrongImg.alpha = 0;
            spinImg.alpha = 0;
            // Starts fully transparent, with no state shown.
            Hide();
        }

        public void Hide()
        {
            correctImg.alpha = 0;
            wrongImg.alpha = 0;
            spinImg.alpha = 0;
            if (mainTween != null)
            {
                mainTween.Kill();
            }
        }

        public void DoSpin()
        {
            ShowCanvas(spinImg);
        }

        public void DoCorrect()
        {
            ShowCanvas(correctImg);
        }

        public void DoWrong()
        {
            ShowCanvas(wrongImg);
        }

        private void ShowCanvas(CanvasGroup canvasGroup)
        {
            if (currentCanvas != null)
            {
                // Copied to a local so the fade-out keeps targeting the old group after
                // currentCanvas is reassigned below.
                var hideCanvas = currentCanvas;
                DOTween.To(() => hideCanvas.alpha, x => hideCanvas.alpha = x, 0, .35f);
            }

            currentCanvas = canvasGroup;
            if (mainTween != null)
            {
                // Killing the previous fade-in stops it from still raising the old group's alpha
                // while that group fades out.
                mainTween.Kill();
            }

            mainTween = DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 1, .6f);
        }
    }
}
