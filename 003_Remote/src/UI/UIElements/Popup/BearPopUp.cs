/*
 * A timed bear popup base that shows a message next to a bear image. Initialize sets the message,
 * picks the bear sprite from the injected settings and computes a display time from the message
 * length. Update then counts frame time until that delay passes and sets delayed. A subclass such
 * as BigBearPopup reads delayed to decide when to close and stores its closing wait in
 * waiterPromise, which OnDestroy cancels. HidePopUp raises FinishedEvent and destroys the object.
 */
using System;
using Installers;
using RSG;
using TMPro;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using Utils.Timer;
using Time = UnityEngine.Time;

namespace UI.UIElements.Popup
{
    public class BearPopUp : BaseUIWindow
    {
        public enum BearType
        {
            Explorer,
            Old,
            Builder,
            Writer,
            WriterAnimated,
            OldAnimated,
            HappyBears,
            SmallRanger,
            SmallOld,
            SmallBuilder,
            SmallWriter,
            None
        }

        /// <summary>
        /// Base display time in seconds, before the part based on message length is added.
        /// </summary>
        private const float MINIMUM_TIME = 2f;
        public Image Bear;
        public TextMeshProUGUI PopupText;
        protected bool delayed;
        protected PromiseWaiter promiseWaiter;
        protected IPromise waiterPromise;
        private float currentTime;
        private ProjectInstaller.Settings settings;
        private float timeDelay;

        /// <summary>
        /// ShowGoodBear reads settings, so Initialize relies on this having run first.
        /// </summary>
        [Zenject.Inject]
        private void Construct(ProjectInstaller.Settings settings, PromiseWaiter promiseWaiter)
        {
            this.settings = settings;
            this.promiseWaiter = promiseWaiter;
        }

        public event EventHandler FinishedEvent;

        protected void Initialize(string contentTxt, BearType bearType, float timerDivider)
        {
            // An integer length divided by a float divider gives float division: a 24-character
            // message with divider 12 waits 2 + 24 / 12 = 4 seconds.
            timeDelay = MINIMUM_TIME + contentTxt.Length / timerDivider;
            PopupText.text = contentTxt;

            ShowGoodBear(bearType);
        }

        private void ShowGoodBear(BearType bearType)
        {
            // WriterAnimated, OldAnimated and HappyBears have no case here and fall to the default
            // explorer sprite; None clears the image.
            switch (bearType)
            {
                case BearType.Explorer:
                    Bear.sprite = settings.ExplorerBear;
                    break;
                case BearType.Old:
                    Bear.sprite = settings.OldBear;
                    break;
                case BearType.Builder:
                    Bear.sprite = settings.BuilderBear;
                    break;
                case BearType.Writer:
                    Bear.sprite = settings.WriterBear;
                    break;
                case BearType.SmallBuilder:
                    Bear.sprite = settings.SmallBuilderBear;
                    break;
                case BearType.SmallOld:
                    Bear.sprite = settings.SmallOldBear;
                    break;
                case BearType.SmallRanger:
                    Bear.sprite = settings.SmallRangerBear;
                    break;
                case BearType.SmallWriter:
                    Bear.sprite = settings.SmallWriterBear;
                    break;
                case BearType.None:
                    Bear.sprite = null;
                    break;
                default:
                    Bear.sprite = settings.ExplorerBear;
                    break;
            }
        }

        public void OnDestroy()
        {
            promiseWaiter.Cancel(waiterPromise);
        }

        public void Update()
        {
            // Time accumulates with the frame delta only until it reaches timeDelay; after that
            // delayed is set every frame and is never reset.
            if (currentTime < timeDelay)
            {
                currentTime += Time.deltaTime;
            }
            else
            {
                delayed = true;
            }
        }

        /// <summary>
        /// FinishedEvent listeners run before Destroy is requested for this object.
        /// </summary>
        protected virtual void HidePopUp()
        {
            FinishedEvent?.Invoke(this, EventArgs.Empty);
            Destroy(gameObject);
        }
    }
}
