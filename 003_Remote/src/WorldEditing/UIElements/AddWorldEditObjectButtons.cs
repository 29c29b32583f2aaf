/*
 * Adds price display to metadata buttons for priced items. Setting Metadata writes the item's
 * price into a text field when the current challenge uses write-as-you-build rules, and hides the
 * price container otherwise. SetSmallStyle shrinks the container under the same rule.
 */
using Database.Metadata;
using UI.UIElements.MetadataPanel;
using UnityEngine;
using TMPro;
using Database.Rules;
using Zenject;

namespace WorldEditing.UIElements
{
    public class AddWorldEditObjectButtons<TMetadata> : MetadataButton<TMetadata> where TMetadata:IMetadata, IPriced
    {
        [Inject]
        private IChallengeProvider challengeProvider;

        [SerializeField]
        private GameObject priceContainer;
        [SerializeField]
        private TextMeshProUGUI priceField;

        public override TMetadata Metadata
        {
            get
            {
                return base.Metadata;
            }
            protected internal set
            {
                // challengeProvider must already be injected when Metadata is set, which is why
                // the factories assign it only after instantiation.
                if (challengeProvider.CurrentChallenge.Rules.UseWriteAsYouBuild)
                {
                    // A null value leaves the text null instead of throwing.
                    priceField.text = value?.Price.ToString();
                } else
                {
                    priceContainer.gameObject.SetActive(false);
                }
                base.Metadata = value;
            }
        }

        public void SetSmallStyle()
        {
            if (challengeProvider.CurrentChallenge.Rules.UseWriteAsYouBuild)
            {
                // Only x and y are scaled, to 65 percent. When prices are not in use the container
                // is already inactive, so nothing is done.
                priceContainer.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
            }
        }
    }
}
