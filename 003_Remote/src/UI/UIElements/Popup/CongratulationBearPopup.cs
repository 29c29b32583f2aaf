/*
 * A congratulation popup built by its factory from a message. On injection it hides the burst and
 * confetti, sets the text and tweens the panel to its local origin, then shows the burst and
 * confetti when the tween completes. The burst's ReadyToShowBearEvent triggers OnReadyToShowBear,
 * which spawns a happy bear prefab from settings under BearPanel.
 */
using System;
using Installers;
using TMPro;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using DG.Tweening;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace UI.UIElements.Popup
{
    public class CongratulationBearPopup : BaseSinglePopupWindow
    {
        public GameObject BearPanel;
        public GameObject Boom;
        public GameObject ConfettisPanel;

        public GameObject Panel;
        private ProjectInstaller.Settings settings;

        [Inject]
        public void Construct(string contentTxt, ProjectInstaller.Settings settings)
        {
            Boom.gameObject.SetActive(false);
            ConfettisPanel.gameObject.SetActive(false);
            this.settings = settings;
            PopupText = contentTxt;
            Boom.GetComponent<BoomEvent>().ReadyToShowBearEvent += OnReadyToShowBear;
            // The move takes one second with a bouncing ease; Boom and ConfettisPanel become
            // active only in OnComplete.
            Panel.transform.DOLocalMove(new Vector3(0, 0, 0), 1).SetEase(Ease.OutBounce, 1, 2).OnComplete(() =>
            {
                Boom.SetActive(true);
                ConfettisPanel.SetActive(true);
            });
        }

        public void OnReadyToShowBear(object sender, EventArgs e)
        {
            // The integer Range excludes its upper bound, so this yields 1 to 4, each matching an
            // explicit case below.
            var bearAnimationType = Random.Range(1, 5);

            ShowGoodBear(bearAnimationType);
        }

        public void ShowGoodBear(int bearAnimationType)
        {
            GameObject animObject;

            switch (bearAnimationType)
            {
                case 1:
                    animObject = Instantiate(settings.HappyElder);
                    break;
                case 2:
                    animObject = Instantiate(settings.HappyBuilder);
                    break;
                case 3:
                    animObject = Instantiate(settings.HappyWriter);
                    break;
                case 4:
                    animObject = Instantiate(settings.HappyRanger);
                    break;
                // Any other number, which only a direct call can pass, falls back to the elder
                // bear.
                default:
                    animObject = Instantiate(settings.HappyElder);
                    break;
            }

            // Passing false keeps the prefab's local position, rotation and scale relative to
            // BearPanel instead of keeping its world placement.
            animObject.transform.SetParent(BearPanel.transform, false);
        }

        public class Factory : PlaceholderFactory<string, CongratulationBearPopup>
        {
            [Inject]
            public Factory()
            {
            }
        }
    }
}
