/*
 * When the player's cache is refreshed, clears the cache of each main menu element that is a
 * BaseScreenController and skips the others. The constructor subscribes, so Dispose must run to
 * remove that subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MainMenu.Controllers;
using MainMenu.Elements;
using Users.Interfaces;

namespace UI.Slides.Managers
{
    public class CacheManager : IDisposable
    {
        private readonly List<IMainMenuElement> elements;
        private readonly IPlayer player;

        public CacheManager(IPlayer player, List<IMainMenuElement> elements)
        {
            this.player = player;
            this.elements = elements;
            player.CacheRefreshedEvent += OnCacheRefreshed;
        }

        public void Dispose()
        {
            player.CacheRefreshedEvent -= OnCacheRefreshed;
        }

        private void OnCacheRefreshed(object sender, EventArgs e)
        {
            foreach (var element in elements.OfType<BaseScreenController>())
            {
                element.ClearCache();
            }
        }
    }
}
