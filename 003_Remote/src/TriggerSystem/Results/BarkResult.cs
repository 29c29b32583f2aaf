/*
 * Shows a text bubble on a world object when triggered, and keeps decoration objects shaking.
 * Construct receives the object's model, the bubble factory and a text entry; Initialize then
 * picks the bubble style by model type. Trigger opens that bubble and completes when the bubble's
 * Open promise resolves. ExecutionOrder gives passage introductions 0, other passage barks 3 and
 * all remaining barks 2.
 */
using RSG;
using TextManagement.Providers;
using TriggerSystem.BarkBubbles;
using UnityEngine;
using Utils;
using WorldObject.DecorationObject;
using WorldObject.NPCObject;
using WorldObject.Passage;
using Zenject;

namespace TriggerSystem.Results
{
    [AddComponentMenu("TriggerSystem/Results/IsoText")]
    public class BarkResult : BaseTriggerResult, IResult
    {
        private PlayModeBubbleFactory bubbleFactory;
        private IPlayBubble bubble;
        private Remote.WebServices.Responses.DataModels.TextEntry textEntry;
        private WorldObject.Base.WorldObjectModel worldObjectModel;

        public override RSG.IPromise Trigger()
        {
            // Triggering a decoration restarts its shake timer: CancelInvoke drops the 3-second
            // repeat set up in Initialize, and shaking restarts now with a 9-second repeat.
            if (worldObjectModel is DecorationObjectModel) {
	            CancelInvoke();
	            InvokeRepeating("Shake", 0, 9);
            }

            // Passages that are neither introduction nor conclusion, and models other than NPCs,
            // decorations or passages, have no bubble, so the trigger completes at once.
            if (bubble == null)
                return Promise.Resolved();

            // Open errors are logged rather than passed on to the caller.
            return bubble.Open()
                .Then(PromiseUtil.Resolve)
                .Catch(Debug.LogException);
        }

        public Data DataInstance { get; set; }
        
		public override int ExecutionOrder {
			get
			{
				var uniqueObjectData = GetComponent<WorldObject.UniqueObjectData>();
				// For example, a passage whose text is flagged IsIntroduction returns 0, and any
				// other passage text returns 3.
				if (worldObjectModel is PassageModel)
				{
					if (textEntry.IsIntroduction)
					{
						return 0;
					}
					else
					{
						return 3;
					}
				}

				return 2;
			}
		}

        [Inject]
        public void Construct(WorldObject.Base.WorldObjectModel worldObjectModel,
            BarkBubbles.PlayModeBubbleFactory bubbleFactory, ITextEntryProvider textEntryProvider)
        {
            this.bubbleFactory = bubbleFactory;
            this.worldObjectModel = worldObjectModel;
            // A missing entry is replaced by an empty one, so the later IsIntroduction and
            // IsConclusion reads don't hit null.
            var entry = textEntryProvider.TextEntry;
            if (entry != null)
                textEntry = entry;
            else
                textEntry = new Remote.WebServices.Responses.DataModels.TextEntry();

            // Initialize needs the model, the factory and the text entry, so it runs only after
            // all three are stored.
            Initialize();
        }

        private void Initialize()
        {
	        if (worldObjectModel is DecorationObjectModel) {
		        // Decorations start shaking at once and repeat every 3 seconds, though Shake skips
		        // while the bubble is open.
		        InvokeRepeating("Shake", 0, 3);
	        }

	        switch (worldObjectModel)
            {
                case NPCObjectModel _:
                    bubble = bubbleFactory.Create(PlayBubbleStyle.NpcBubble, textEntry);
                    // NPC and decoration bubbles become children of this object, so Shake also
                    // moves them when it runs.
                    bubble.Transform.SetParent(transform);
                    return;
                case DecorationObjectModel _:
                    bubble = bubbleFactory.Create(PlayBubbleStyle.ObjectBubble, textEntry);
                    bubble.Transform.SetParent(transform);
                    return;
                case PassageModel _:
                {
                    var uniqueObjectData = GetComponent<WorldObject.UniqueObjectData>();
                    // The text flags are checked before the uniqueness marks: an introduction text
                    // or a Start mark gives the introduction bubble. Otherwise, a conclusion text
                    // or an End mark gives the conclusion bubble. These passage bubbles are not
                    // reparented.
                    if (textEntry.IsIntroduction ||
                        uniqueObjectData != null && uniqueObjectData.Uniqueness == Database.Metadata.Uniqueness.Start)
                        bubble = bubbleFactory.Create(PlayBubbleStyle.IntroductionBubble, textEntry);
                    else if (textEntry.IsConclusion ||
                             uniqueObjectData != null &&
                             uniqueObjectData.Uniqueness == Database.Metadata.Uniqueness.End)
                        bubble = bubbleFactory.Create(PlayBubbleStyle.ConclusionBubble, textEntry);
                    break;
                }
            }
        }
        
	    private void Shake()
	    {
		    // Skips the shake while the bubble is open.
		    if (bubble.IsOpen)
		    {
			    return;
		    }

		    // Shake the children of the current object
		    for (int i = 0; i < transform.childCount; ++i) {
			    // Each child shakes for 0.5 s with strength 0.13 along x only, vibrato 15 and
			    // randomness 0, using DOTween.
			    DG.Tweening.ShortcutExtensions.DOShakePosition(transform.GetChild(i), .5f, new Vector3(.13f, 0), 15, 0);
		    }
	    }

        /// <summary>
        /// JSON shape that CustomResultFactory parses and stores in DataInstance.
        /// </summary>
        public class Data
        {
            /// The Textlist id
            public int TextId;
        }
    }
}
