/*
 * Expandable field showing a user's display name, refreshed on world load and subworld switch and
 * unsubscribed on destroy.
 */
using System;
using Users.Interfaces;
using Worlds.Interfaces;
using Worlds.Models;
using Zenject;

namespace PlayMode.UI.ExpandableInfo 
{
    public class PlayerInfo : BaseExpandableField
    {
        private IUser player;
        private IUserManager userManager;
        private IWorld world;
        
        [Inject]
        public void Construct(IWorld world, IUser player, IUserManager userManager)
        {
            this.world = world;
            this.player = player;
            this.userManager = userManager;
            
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
            // When the player's ID equals the world's ID, the player's own name is shown.
            if (player.ID == world.ID)
            {
                TextContent = player.DisplayName;
            }
            else
            {
                // Otherwise the user is looked up by the world's UserID. An unknown user gives
                // empty text rather than an exception.
                var user = userManager.GetUser(world.UserID);
                TextContent = user != null ? user.DisplayName : string.Empty;
            }
        }
    }
}
