/*
 * Switches the world to another sub-world when triggered, first clearing the play-mode island-jump
 * flag. The target ID is serialized by CustomChangeSubWorldTriggerResultFactory and copied in by
 * CustomResultFactory.
 */
using RSG;
using PlayMode;
using UnityEngine;
using Worlds.Interfaces;
using Zenject;

namespace TriggerSystem.Results
{
    [AddComponentMenu("TriggerSystem/Results/LoadSubWorldResult")]
    public class LoadSubWorldResult : BaseTriggerResult, IResult
    {

        private PlayModeStateModel playModeState;
        public int SubWorldID;
        private IWorld world;

        public override IPromise Trigger()
        {
            playModeState.IsJumpingIsland = false;
            // Failures of the switch are logged rather than passed on to the caller.
            return world.SwitchSubWorld(SubWorldID).Catch(Debug.LogException);
        }

        [Inject]
        public void Construct(IWorld world, PlayModeStateModel playModeState)
        {
            this.world = world;
            this.playModeState = playModeState;
        }

        /// <summary>
        /// Built with the target ID and serialized to JSON; JsonUtility writes and reads the public
        /// SubWorldID field.
        /// </summary>
        public class Data
        {
            public int SubWorldID;

            public Data(int subWorldID)
            {
                SubWorldID = subWorldID;
            }
        }

        public override int ExecutionOrder { get { return 4; } }
    }
}
