/*
 * Loads the named scene when triggered, with ExecutionOrder 4.
 */
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utils;

namespace TriggerSystem.Results
{
    [AddComponentMenu("TriggerSystem/Results/LoadNewSceneResult")]
    public class LoadNewSceneResult : BaseTriggerResult, IResult
    {
        public string NewSceneName;
        
        public override IPromise Trigger()
        {
            // The promise resolves straight away and does not wait for the scene to finish
            // loading.
            SceneManager.LoadScene(NewSceneName);
            return PromiseUtil.Resolve();
        }

        /// <summary>
        /// JSON shape that CustomResultFactory parses before copying NewSceneName onto the
        /// component.
        /// </summary>
        public struct Data
        {
            public string NewSceneName;
        }

        public override int ExecutionOrder { get { return 4; } }
    }
}
