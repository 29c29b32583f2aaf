/*
 * Drives the main-menu section bar from the menu elements. At injection it hides itself and
 * follows the Home element: it hides when Home is shown and shows when Home hides. Every selection
 * change becomes a ChangeSectionSignal on the signal bus. In Awake it disables every button, then
 * re-enables only those for the four listed sections that have a matching element. Each of those
 * buttons is selected whenever its element is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commands;
using MainMenu.Elements;
using UI.UIElements.ButtonMenu;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace MainMenu.Visual
{
    public class MainMenuNav : ButtonMenu<MainMenuSections>
    {
        /// <summary>
        /// Only these sections can get a live button. Any other element in the list leaves its
        /// button disabled.
        /// </summary>
        private static readonly List<MainMenuSections> menuSections = new List<MainMenuSections>
        {
            MainMenuSections.MyChallenges,
            MainMenuSections.MyAvatar,
            MainMenuSections.MyClassroom,
            MainMenuSections.Portfolio
        };

        private IList<IMainMenuElement> elements;
        private EnableDisableButtonCommand.Factory enableDisableFactory;
        private SignalBus signalBus;

        [Inject]
        private void Construct(IList<IMainMenuElement> elements, SignalBus signalBus)
        {
            this.elements = elements;
            this.signalBus = signalBus;
            gameObject.SetActive(false);
            // First throws if no element has MenuSection Home.
            var homeScreen = elements.First(ele => ele.MenuSection == MainMenuSections.Home);
            homeScreen.ShowEvent += HomeElementOnShowEvent;
            homeScreen.HideEvent += OnHideEvent;
            SelectionChanged += OnSelectionChanged;
        }

        private void OnHideEvent(object sender, EventArgs e)
        {
            gameObject.SetActive(true);
        }

        private void HomeElementOnShowEvent(object sender, EventArgs e)
        {
            gameObject.SetActive(false);
        }

        protected override void Awake()
        {
            base.Awake();
            // The cast requires every button in the list to be a MainMenuNavBtn.
            foreach (var btn in ButtonList.Cast<MainMenuNavBtn>())
                btn.Enabled = false;

            foreach (var element in elements)
                if (menuSections.Contains(element.MenuSection))
                {
                    var btn = GetButton(element.MenuSection) as MainMenuNavBtn;
                    if (btn != null) btn.Enabled = true;
                    // The lambda captures element, so each handler selects its own section, with
                    // false passed as SelectBtnWithValue's second argument.
                    element.ShowEvent += (s, e) => { SelectBtnWithValue(element.MenuSection, false); };
                }
        }

        public void ShowOnlyOne(MainMenuSections value)
        {
            foreach (var btn in ButtonList)
                btn.gameObject.SetActive(false);
            GetButton(value).gameObject.SetActive(true);
        }

        public void ShowAll()
        {
            foreach (var btn in ButtonList)
                btn.gameObject.SetActive(true);
        }

        private void OnSelectionChanged(object sender, MainMenuSections section)
        {
            signalBus.Fire(new ChangeSectionSignal(section));
        }

        private void OnDestroy()
        {
            SelectionChanged -= OnSelectionChanged;
        }
    }
}
