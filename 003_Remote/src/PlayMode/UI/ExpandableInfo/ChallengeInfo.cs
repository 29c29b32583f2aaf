/*
 * Expandable field that shows the world's name for world-edit worlds and the current challenge's
 * name otherwise. It refreshes on world load and subworld switch, and unsubscribes on destroy.
 */
using System;
using Database.Rules;
using Worlds.Interfaces;
using Worlds.Models;
using Zenject;

namespace PlayMode.UI.ExpandableInfo 
{
    public class ChallengeInfo : BaseExpandableField
    {
        private IChallengeProvider challengeProvider;
        private IWorld world;
        
        [Inject]
        public void Construct(IWorld world, IChallengeProvider challengeProvider)
        {
            this.world = world;
            this.challengeProvider = challengeProvider;
            
            this.world.WorldLoadedEvent += UpdateNameEvent;
            this.world.SwitchSubworldEvent += UpdateNameEvent;
            // Called once directly so the text is correct before either event fires.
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
        => TextContent = world.WorldType == Constants.WorldTypes.WORLD_EDIT_WORLD ? world.Name : challengeProvider.CurrentChallenge.Name;
    }
}
