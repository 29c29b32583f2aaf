/*
 * Keeps the main menu's section elements, at most one per section, and switches between them
 * through the shared async navigation switcher. A ChangeSectionSignal on the signal bus, or a
 * direct set of CurrentSection, looks up the element for that section, attaches temporary show,
 * hide and can't-show handlers to it, and asks the switcher to show it. Those handlers detach
 * themselves at the first outcome; when the element refuses to show, the navigation bar is reset
 * to the section of the previous screen. Dispose releases the signal subscription taken in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MainMenu.Elements;
using MainMenu.Visual;
using UI.Screens;
using Zenject;

namespace MainMenu
{
    public class MainMenuElementManager : IDisposable
    {
        private readonly MainMenuNav mainMenuNav;
        private readonly AsyncNavSwitcher<IMainMenuElement> navSwitcher;
        private readonly SignalBus signalBus;

        public MainMenuElementManager(AsyncNavSwitcher<IMainMenuElement> navSwitcher, SignalBus signalBus, List<IMainMenuElement> elements, MainMenuNav mainMenuNav)
        {
            this.navSwitcher = navSwitcher;
            this.signalBus = signalBus;
            this.mainMenuNav = mainMenuNav;
            this.signalBus.Subscribe<ChangeSectionSignal>(OnSectionChanged);
            Elements = elements;

            var seenSections = new HashSet<MainMenuSections>();
            // HashSet.Add returns false for a section already seen, so All stops at the first
            // repeat; e.g. sections Home, Portfolio, Home fail on the third element.
            if (!Elements.All(x=> seenSections.Add(x.MenuSection)))
            {
                throw new ZenjectException("You have injected more that one element with the same MainMenuSectionthis is not allowed. Each section can only be available once");
            }
        }

        public List<IMainMenuElement> Elements { get; }

        public MainMenuSections CurrentSection
        {
            get => navSwitcher.CurrentShowedScreen.MenuSection;
            set
            {
                // Asking for the section already on show does nothing, so handlers are never
                // attached twice; the null-conditional lets the very first show go ahead while no
                // screen is current.
                if (navSwitcher.CurrentShowedScreen?.MenuSection == value)
                {
                    return;
                }
                
                // The section needs an element, because GetElement gives null when none matches.
                var element = GetElement(value);
                element.CantShowEvent += OnCantShow;
                element.ShowEvent += RemoveEvents;
                element.HideEvent += RemoveEvents;
                navSwitcher.Show(element);
            }
        }

        public void Dispose()
        {
            signalBus.Unsubscribe<ChangeSectionSignal>(OnSectionChanged);
        }

        /// <summary>
        /// Finds the element through CurrentSection at the moment the event fires, then drops all
        /// three handlers so they run once per switch.
        /// </summary>
        private void RemoveEvents(object sender, EventArgs e)
        {
            var element = GetElement(CurrentSection);
            element.CantShowEvent -= OnCantShow;
            element.ShowEvent -= RemoveEvents;
            element.HideEvent -= RemoveEvents;
        }

        /// <summary>
        /// After detaching, SelectBtnWithValue gets the previous screen's section and false, moving
        /// the navigation selection back to that section.
        /// </summary>
        private void OnCantShow(object sender, EventArgs e)
        {
            var element = GetElement(CurrentSection);
            element.CantShowEvent -= OnCantShow;
            element.ShowEvent -= RemoveEvents;
            element.HideEvent -= RemoveEvents;
            mainMenuNav.SelectBtnWithValue(navSwitcher.PreviousScreen.MenuSection, false);
        }

        private void OnSectionChanged(ChangeSectionSignal obj)
        {
            CurrentSection = obj.Section;
        }

        public IMainMenuElement GetElement(MainMenuSections section)
        {
            // Returns null when no element has the section; the constructor's check leaves at most
            // one match.
            return Elements.FirstOrDefault(x => x.MenuSection == section);
        }
    }

    /// <summary>
    /// Signal payload naming the section to switch to; OnSectionChanged feeds it to CurrentSection.
    /// </summary>
    public struct ChangeSectionSignal
    {
        public readonly MainMenuSections Section;

        public ChangeSectionSignal(MainMenuSections section)
        {
            Section = section;
        }
    }
}
