/*
 * Displays a challenge's name and description in a UI window. Setting Challenge fills both texts
 * and starts a coroutine on the async processor. After one fixed update, that coroutine hides the
 * rules container if it has no active children, then forces its layout to rebuild. Show and Hide
 * delegate to the base window with the injected UI manager, so Construct must run before either is
 * called.
 */
using I2.Loc;
using MainMenu.Views;
using RSG;
using TMPro;
using UI;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.Monobehaviour;
using Zenject;

namespace MainMenu.Views
{
    public class ChallengeInfoView : BaseUIWindow, IChallengeInfoView
    {
        public class Factory<T> : Zenject.PlaceholderFactory<T> where T : IChallengeInfoView
        {
        }

        [SerializeField]
        private TextMeshProUGUI description;
        [SerializeField]
        private RectTransform rulesRectTransform;
        [SerializeField]
        private TextMeshProUGUI title;

        private AsyncProcessor asyncProcessor;
        private Remote.WebServices.Responses.DataModels.ChallengeEntity challenge;
        private IUIManager uiManager;

        [Inject]
        public virtual void Construct(AsyncProcessor asyncProcessor, IUIManager uiManager)
        {
            this.asyncProcessor = asyncProcessor;
            this.uiManager = uiManager;
        }

        public Remote.WebServices.Responses.DataModels.ChallengeEntity Challenge
        {
            get => challenge;
            set
            {
                // Assigning runs SetInfo at once, so the value must not be null and the serialized
                // text fields must be wired.
                challenge = value; SetInfo();
            }
        }

        public void Show()
        {
            base.Show(uiManager);
        }

        public void Hide()
        {
            base.Hide(uiManager);
        }

        public GameObject GameObject => base.gameObject;

        private void SetInfo()
        {
            description.text = Challenge.Description;
            title.text = Challenge.Name;

            asyncProcessor.StartCoroutine(RebuildLayout());
        }

        System.Collections.IEnumerator RebuildLayout()
        {
            // Waiting gives other code time to turn rule children on or off first. An empty
            // container is then hidden and takes no layout space.
            yield return new WaitForFixedUpdate();

            rulesRectTransform.gameObject.SetActive(rulesRectTransform.ChildCountActive() != 0);
            LayoutRebuilder.ForceRebuildLayoutImmediate(rulesRectTransform);
        }
    }

    public class NewChallengeInfoView : ChallengeInfoView
    {
    }
}
