/*
 * Shows the build point balance as one digit per text field. The display steps one unit at a time
 * toward the model's value, at a rate set by the gap. Below zero a negative indicator appears and
 * the digits turn red. The view deactivates itself when no model is injected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TMPro;

namespace WorldEditing.WriteAsYouBuild
{
    public class WriteAsYouBuildView : MonoBehaviour
    {
        [SerializeField] private List<TextMeshProUGUI> nbFields;

        [SerializeField] private GameObject negativeIndicator;


        private WriteAsYouBuildModel model;
        private int internalBpCount;

        [Inject]
        private void Construct([InjectOptional] WriteAsYouBuildModel model)
        {
            // Without a model there is nothing to subscribe to, so the view hides itself and stays
            // unsubscribed.
            if (model == null)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);

            this.model = model;
            model.BpChangeEvent += OnBpChanged;
            negativeIndicator.SetActive(false);
        }

        private void OnBpChanged(object sender, EventArgs e)
        {
            CancelInvoke();
            // A gap of up to 6 ticks every 0.18 s, up to 100 every 0.03 s, and anything larger
            // every 0.005 s. CancelInvoke first stops any count already running, so only one
            // repeat is ever active.
            if (Math.Abs(InternalBpCount - model.BpCount) <= 6)
            {
                InvokeRepeating(nameof(Count), 0, 0.18f);
            }
            else if (Math.Abs(InternalBpCount - model.BpCount) <= 100)
            {
                InvokeRepeating(nameof(Count), 0, 0.03f);
            }
            else
            {
                InvokeRepeating(nameof(Count), 0, 0.005f);
            }
        }

        public int InternalBpCount
        {
            get => internalBpCount;
            set
            {
                var turnedNegative = false;
                var turnedPositif = false;

                internalBpCount = value;

                // Colours change only when the sign flips, detected through the indicator's active
                // state, so unchanged signs don't repaint every field.
                if (internalBpCount < 0 && !negativeIndicator.activeSelf)
                {
                    negativeIndicator.SetActive(true);
                    turnedNegative = true;
                }

                else if (internalBpCount >= 0 && negativeIndicator.activeSelf)
                {
                    negativeIndicator.SetActive(false);
                    turnedPositif = true;
                }

                // Formats the absolute value with at least four digits and writes one character
                // per field; for example, -37 becomes 0037 with the indicator on. For 12345 only
                // the first characters, one per field, are shown.
                var c = Math.Abs(internalBpCount).ToString("D4").ToCharArray();

                for (var i = 0; i < nbFields.Count; i++)
                {
                    if (turnedNegative)
                        nbFields[i].color = new Color32(255, 2, 2, 255);

                    if (turnedPositif)
                        nbFields[i].color = new Color32(3, 164, 224, 255);

                    nbFields[i].text = c[i].ToString();
                }
            }
        }

        /// <summary>
        /// Moves the displayed count one unit toward the model's value on each call, and stops the
        /// repeat once they match.
        /// </summary>
        private void Count()
        {
            if (InternalBpCount == model.BpCount)
            {
                CancelInvoke();
                return;
            }

            if (InternalBpCount < model.BpCount)
            {
                InternalBpCount++;
            }
            else
            {
                InternalBpCount--;
            }
        }
    }
}
