/*
 * Expandable field showing the active subworld's name, refreshed on world load and subworld
 * switch. It is disabled when the world has a single subworld.
 */
using System;
using Worlds.Interfaces;
using Worlds.Models;
using Zenject;

namespace PlayMode.UI.ExpandableInfo 
{
    public class SubWorldInfo : BaseExpandableField
    {
        private IWorld world;
        
        [Inject]
        public void Construct(IWorld world)
        {
            this.world = world;
            
            this.world.WorldLoadedEvent += UpdateNameEvent;
            this.world.SwitchSubworldEvent += UpdateNameEvent;
            UpdateName();
        }

        private void OnDestroy()
        {
            world.WorldLoadedEvent -= UpdateNameEvent;
            world.SwitchSubworldEvent -= UpdateNameEvent;
        }

        private void UpdateNameEvent(object sender, EventArgs e)
        {
            UpdateName();
        }
        
        private void UpdateName()
        {
            // With exactly one subworld the field is disabled and its text is left unchanged.
            if (world.SubWorlds.Count == 1)
            {
                IsEnable = false;
                return;
            }
            // A null active subworld sets the text to null.
            TextContent = world.ActiveSubWorld?.Name;
        }
    }
}
