/*
 * Navigates the main menu from a slash-separated link. The first segment is matched to an
 * element's DeepLinkTag. An optional second segment goes to that element's ProcessDeepLink. Then
 * the element's section becomes current. For "ClassmateChallenges/42", "42" is handed to the
 * element whose tag is "ClassmateChallenges".
 */
using System;
using System.Linq;
using Commands;
using MainMenu.Elements;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace MainMenu.Commands
{
    public class MainMenuDeepLinkCommand : ICommand
    {
        public string DeepLink = "";
        private readonly MainMenuElementManager elementManager;

        public MainMenuDeepLinkCommand(MainMenuElementManager elementManager)
        {
            this.elementManager = elementManager;
        }

        public void Execute()
        {
            if (string.IsNullOrEmpty(DeepLink))
            {
                throw new ArgumentException("You must provide a valid deep link", "DeepLink");
            }

            // Only the first two segments are used; any further segments are ignored.
            var split = DeepLink.Split('/');
            var screen = split[0];

            var element = elementManager.Elements.FirstOrDefault(x => x.DeepLinkTag == screen);

            if (element == null)
            {
                // The link is reset here and after success, but not when the second segment is
                // rejected below.
                DeepLink = "";
                throw new ArgumentException("You must provide a valid deep link", "DeepLink");
            }

            if (split.Length > 1)
            {
                // Only NotImplementedException is rewrapped; other exceptions from the element,
                // such as a parse failure, propagate unchanged.
                try
                {
                    element.ProcessDeepLink(split[1]);
                }
                catch (NotImplementedException)
                {
                    throw new ArgumentException("The second part of this deep link was invalid for the screen: " + DeepLink, "DeepLink");
                }
            }

            elementManager.CurrentSection = element.MenuSection;

            DeepLink = "";
        }
    }
}
