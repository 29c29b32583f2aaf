/*
 * Hides its GameObject as soon as it is injected and reactivates it when the title manager raises
 * TitleFinishedEvent.
 */
using System;
using PlayMode.WorldTitle;
using UnityEngine;
using Zenject;

namespace PlayMode.UI
{
    public class ShowAfterTitle : MonoBehaviour
    {
        [Inject]
        private void Construct(PlayModeTitleManager titleManager)
        {
            gameObject.SetActive(false);
            titleManager.TitleFinishedEvent += OnTitleFinished;
        }

        private void OnTitleFinished(object sender, EventArgs e)
        {
            gameObject.SetActive(true);
        }
    }
}
