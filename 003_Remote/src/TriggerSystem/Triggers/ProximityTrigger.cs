/*
 * Queues its result on the play-mode state when the player character comes within a set distance
 * of this object's model, checking the distance in every Update. Its settings arrive as Data
 * through injection, and StartFired makes it wait until the player has left the range once. For
 * NPCs with a bark result, a click on the bubble queues the result again, but only after proximity
 * has fired.
 */
using IsoTools;
using UnityEngine;
using WorldObject.Player;
using Zenject;

namespace TriggerSystem.Triggers
{
    public class ProximityTrigger : MonoBehaviour, ITrigger
    {
        private Data dataInstance;

        /// <summary>
        /// Set when the result is queued. It is cleared when the player moves out of range, except
        /// on NPCs, which therefore fire by proximity only once.
        /// </summary>
        private bool firedOnce;
        private IsoObject isoObject;

        private IPlayerCharacter mainCharacter;
        private WorldObject.Base.WorldObjectModel model;
        private PlayMode.PlayModeStateModel playModeState;
        private TriggerSystem.Results.IResult result;

        public Results.IResult Result
        {
            get { return result; }
            set
            {
                result = value;
                var barkResult = value as Results.BarkResult;
                // The setter reads model, so it must run after Construct. The click hook is added
                // only for bark results on NPC models and looks for the bubble view among the
                // children.
                if (barkResult == null || !(model is WorldObject.NPCObject.NPCObjectModel)) return;
                GetComponentInChildren<TriggerSystem.BarkBubbles.PlayBarkBubble.PlayBarkBubbleView>()
                    .OnClick += (sender, data) => Click();
            }
        }

        private void Click()
        {
            // Clicks are ignored while paused, before the first proximity firing, and on non-NPC
            // models.
            if (playModeState.Paused || !firedOnce ||
                !(model is WorldObject.NPCObject.NPCObjectModel)) return;
            playModeState.LineUpResults.AddLast(Result);
        }

        [Inject]
        public void Construct(IPlayerCharacter player, PlayMode.PlayModeStateModel playModeState,
            WorldObject.Base.WorldObjectModel model, Data dataInstance)
        {
            mainCharacter = player;
            
            this.playModeState = playModeState;
            this.model = model;
            this.dataInstance = dataInstance;

            firedOnce = dataInstance.StartFired;
        }

        public void Update()
        {
            var distance = Vector2.Distance(model.Position, mainCharacter.Position);


            // Fires when the player is strictly inside Distance and either EveryFrame is set or
            // the trigger hasn't fired yet. For example, with Distance 3 and the player at 2.5,
            // the result is queued once, or on every frame if EveryFrame is true.
            if (distance < dataInstance.Distance && (dataInstance.EveryFrame || !firedOnce))
            {
                playModeState.LineUpResults.AddLast(Result);
                firedOnce = true;
            }
            else if (distance > dataInstance.Distance && !(model is WorldObject.NPCObject.NPCObjectModel))
            {
                firedOnce = false;
            }
        }

        public class Data
        {
            public float Distance;
            public bool EveryFrame;
            public bool StartFired;

            /// <summary>
            /// The defaults are a 10-unit range that fires once and does not start as already
            /// fired.
            /// </summary>
            public Data(float distance = 10f, bool everyFrame = false, bool startFired = false)
            {
                Distance = distance;
                EveryFrame = everyFrame;
                StartFired = startFired;
            }
        }
    }
}
