/*
 * Hand gear parts panel; its Factory hides an inherited Factory with a plain Zenject placeholder
 * factory.
 */
using JetBrains.Annotations;
using PlayerCreation.UI.ChangePartButtons;
using UI.UIElements.MetadataPanel;
using UnityEngine;
using Zenject;
using TMPro;

namespace PlayerCreation.UI.PartsPanels
{
    public class HandGearPanel : CharPartPanel<Database.Metadata.HandGearMetadata>
    {
        public new class Factory : PlaceholderFactory<HandGearPanel>
        {
            [Inject]
            public Factory() { }
        }
    }
}
