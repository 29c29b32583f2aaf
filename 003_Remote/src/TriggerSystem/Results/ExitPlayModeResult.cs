/*
 * Ends play mode when triggered by running the injected finish command and returning its promise.
 * Its ExecutionOrder is 4, the same as the scene-loading and sub-world results.
 */
using RSG;
using PlayMode.Commands;
using Utils;
using UnityEngine;
using Zenject;

namespace TriggerSystem.Results
{
    [AddComponentMenu("TriggerSystem/Results/ExitPlayModeResult")]
    public class ExitPlayModeResult : BaseTriggerResult, IResult
    {
        private FinishPlayModeCommand finishPlayModeCommand;

        public override IPromise Trigger()
        {
            return finishPlayModeCommand.Execute();
        }

        /// <summary>
        /// Called by Zenject when CustomResultFactory adds the component.
        /// </summary>
        [Inject]
        public void Construct(FinishPlayModeCommand finishPlayModeCommand)
        {
            this.finishPlayModeCommand = finishPlayModeCommand;
        }
        
		public override int ExecutionOrder { get { return 4; } }
	}
}
