/*
 * Switches the part panel shown under PanelContainer to match the selected gear category. Each
 * panel is created from its factory on first use and reused afterwards. The hair panel opens
 * during construction. ColorPanelForeground stays active whenever the current character has no
 * hair, and this is re-checked when the metadata is replaced or the hair changes.
 */
using Character.Constants;
using PlayerCreation.UI.PartsPanels;
using UI.UIElements.ButtonMenu;
using UnityEngine;
using Zenject;

namespace PlayerCreation.UI
{
    public class PlayCharGearMenu : ButtonMenu<GearTypes>
    {
        public GameObject ColorPanel;
        public GameObject ColorPanelForeground;
        public GameObject PanelContainer;
        private BackGearPanel backGearPanel;
        private BackGearPanel.Factory backGearPanelFactory;
        private BodyPanel bodyPanel;
        private BodyPanel.Factory bodyPanelFactory;
        /// <summary>
        /// The panel currently shown; OpenPanel hides it before activating another one.
        /// </summary>
        private GameObject currentPanel;
        private HairPanel hairPanel;
        private HairPanel.Factory hairPanelFactory;
        private HandGearPanel handGearPanel;

        private HandGearPanel.Factory handGearPanelFactory;
        private HatPanel hatPanel;
        private HatPanel.Factory hatPanelFactory;
        private WeaponPanel weaponPanel;
        private WeaponPanel.Factory weaponPanelFactory;

        private CharacterCreationManager characterCreationManager;


        [Inject]
        private void Construct(BodyPanel.Factory bodyPanelFactory, BackGearPanel.Factory backGearPanelFactory,
            WeaponPanel.Factory weaponPanelFactory, HandGearPanel.Factory handGearPanelFactory,
            HairPanel.Factory hairPanelFactory, HatPanel.Factory hatPanelFactory,
            CharacterCreationManager characterCreationManager)
        {
            this.bodyPanelFactory = bodyPanelFactory;
            this.backGearPanelFactory = backGearPanelFactory;
            this.weaponPanelFactory = weaponPanelFactory;
            this.handGearPanelFactory = handGearPanelFactory;
            this.hairPanelFactory = hairPanelFactory;
            this.hatPanelFactory = hatPanelFactory;
            // This call comes before the manager is stored, which works because OpenPanel does not
            // use the manager; CheckIfCharacterHasHair must stay after the assignment.
            OpenPanel(hairPanelFactory, ref hairPanel);
            this.characterCreationManager = characterCreationManager;

            this.characterCreationManager.MetadataCreatedEvent += OnHairChanged;
            this.characterCreationManager.HairChangedEvent += OnHairChanged;

            CheckIfCharacterHasHair();
        }

        public void OnHairChanged(object sender, System.EventArgs e)
        {
            CheckIfCharacterHasHair();
        }

        public void CheckIfCharacterHasHair()
        {
            // The foreground is active whenever HairId is 0, which is the value ClearComponent
            // stores when hair is removed.
            ColorPanelForeground.SetActive(characterCreationManager.GetCurrentMetadata().HairId == 0);
        }


        /// <summary>
        /// Gear types not listed leave the current panel unchanged.
        /// </summary>
        protected override void NotifyChanges(GearTypes value)
        {
            switch (value)
            {
                case GearTypes.Body:
                    OpenPanel(bodyPanelFactory, ref bodyPanel);
                    break;
                case GearTypes.BackGear:
                    OpenPanel(backGearPanelFactory, ref backGearPanel);
                    break;
                case GearTypes.Hat:
                    OpenPanel(hatPanelFactory, ref hatPanel);
                    break;
                case GearTypes.Weapon:
                    OpenPanel(weaponPanelFactory, ref weaponPanel);
                    break;
                case GearTypes.HandGear:
                    OpenPanel(handGearPanelFactory, ref handGearPanel);
                    break;
                case GearTypes.Hair:
                    OpenPanel(hairPanelFactory, ref hairPanel);
                    break;
            }
        }

        /// <summary>
        /// Panels are cached through the ref field, so a factory runs again only if its panel is
        /// missing. For example, selecting Hair, Body, Hair creates two panels, and the second Hair
        /// only toggles which one is active. Both checks use Unity's null and bool tests, so a
        /// destroyed panel counts as missing.
        /// </summary>
        private void OpenPanel<T>(PlaceholderFactory<T> factory, ref T panel) where T : Component
        {
            if (currentPanel)
            {
                currentPanel.SetActive(false);
            }
            if (panel == null)
            {
                panel = factory.Create();
                // worldPositionStays false keeps the prefab's local layout under the container.
                panel.transform.SetParent(PanelContainer.transform, false);
            }
            currentPanel = panel.gameObject;
            currentPanel.SetActive(true);
        }
    }
}
