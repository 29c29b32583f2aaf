/*
 * Drives a step-by-step sequence with previous, next and finish buttons. Every move goes through
 * the CurrentPos setter, which checks the index against NavLength and shows the buttons that fit.
 * PosChangedEvent then reports the resulting index. NavLength must be set before Init, because the
 * setter validates against it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace UI.UIElements
{
    public class LinearNavControl : MonoBehaviour
    {
        [SerializeField] private Button finishBtn;

        [SerializeField] private Button nextBtn;

        [SerializeField] private Button prevBtn;

        private int currentPos;

        [Inject]
        private void Construct()
        {
            nextBtn.onClick.AddListener(OnNextClick);
            prevBtn.onClick.AddListener(OnPrevClick);
            finishBtn.onClick.AddListener(OnFinishClick);
        }

        public int NavLength { get; set; }

        private int CurrentPos
        {
            get => currentPos;
            set
            {
                // An out-of-range target is logged and reset to 0 rather than thrown; e.g. 3 with
                // NavLength 3 lands on 0.
                if (value >= NavLength || value < 0)
                {
                    Debug.LogException(new Exception(string.Format(
                        "LinearNavControl error, trying to change to {0}, navLength is {1} returning to beginning",
                        value, NavLength)));
                    currentPos = 0;
                }
                else
                {
                    currentPos = value;
                }

                prevBtn.gameObject.SetActive(currentPos > 0);
                // On the last step, next is swapped for finish; with NavLength 3, position 2 shows
                // only prev and finish.
                var isLast = currentPos == NavLength - 1;
                nextBtn.gameObject.SetActive(!isLast);
                finishBtn.gameObject.SetActive(isLast);
            }
        }

        public event EventHandler<int> PosChangedEvent;

        public event EventHandler FinishClickedEvent;

        public void Init(int initialPos = 0)
        {
            JumpToPos(initialPos);
        }

        public void JumpToPos(int pos)
        {
            CurrentPos = pos;
            // Reports the position the setter kept, which is 0 when pos was out of range.
            PosChangedEvent?.Invoke(this, CurrentPos);
        }

        private void OnNextClick()
        {
            CurrentPos++;
            PosChangedEvent?.Invoke(this, CurrentPos);
        }

        private void OnPrevClick()
        {
            CurrentPos--;
            PosChangedEvent?.Invoke(this, CurrentPos);
        }

        private void OnFinishClick()
        {
            // Finish only raises an event and leaves the position unchanged.
            FinishClickedEvent?.Invoke(this, EventArgs.Empty);
        }

        public class Factory : PlaceholderFactory<LinearNavControl>
        {
            [Inject]
            public Factory()
            {
            }
        }
    }
}
