/*
 * Turns a result type and its JSON into a result component on a given game object.
 * CustomResultFactory parses the JSON into the result's Data type and adds the component through
 * the container so its Inject method runs. It then copies the parsed fields onto the component.
 * ResultFactory is the matching Zenject placeholder type.
 */
using System;
using TriggerSystem.Results;
using UnityEngine;
using Zenject;

namespace TriggerSystem.Factories
{
    public class CustomResultFactory :  IFactory<ResultType, string, IResult>
    {
        private readonly DiContainer container;
        /// <summary>
        /// Every created result component is added to this object.
        /// </summary>
        private readonly GameObject gameObject;

        [Inject]
        public CustomResultFactory(DiContainer container, GameObject gameObject)
        {
            this.container = container;
            this.gameObject = gameObject;
        }

        public IResult Create(ResultType type, string json)
        {
            switch (type)
            {
                case ResultType.BarkResult:
                    var barkResultData = JsonUtility.FromJson<BarkResult.Data>(json);
					// Injection runs inside InstantiateComponent, before DataInstance is assigned,
					// so BarkResult.Construct cannot see the parsed data.
					var barkResult = container.InstantiateComponent<BarkResult>(gameObject);
					barkResult.DataInstance = barkResultData;
                    return barkResult;
                case ResultType.LoadNewScene:
                    var newSceneResult = JsonUtility.FromJson<LoadNewSceneResult.Data>(json);
                    var result = container.InstantiateComponent<LoadNewSceneResult>(gameObject);
					result.NewSceneName = newSceneResult.NewSceneName;
                    return result;
                case ResultType.LoadSubWorld:
                    var loadSubWorldData = JsonUtility.FromJson<LoadSubWorldResult.Data>(json);
                    var loadSubWorldResult = container.InstantiateComponent<LoadSubWorldResult>(gameObject);
                    loadSubWorldResult.SubWorldID = loadSubWorldData.SubWorldID;
                    return loadSubWorldResult;
                case ResultType.ExitPlayMode:
                    // The exit result needs no data, so the JSON is ignored here.
                    var exitPlayModeResult = container.InstantiateComponent<ExitPlayModeResult>(gameObject);
                    return exitPlayModeResult;
                default:
                    // Any other type throws instead of returning null.
                    throw new ArgumentException("Cannot process ResultType: " + type);
            }
        }
    }

    public class ResultFactory : PlaceholderFactory<ResultType, string, IResult>
    {
        [Inject]
        public ResultFactory()
        {
        }
    }
}
