/*
 * Binds the feedback window's parts in its container: the injected result list, the controller and
 * a factory for result blocks.
 */
using System.Collections.Generic;
using Database.Rules.Prerequisites;
using Installers;
using UnityEngine;
using Zenject;

namespace WorldEditing.UIElements.ValidationFeedback
{
    public class ValidationFeedbackInstaller : MonoInstaller
    {
        [Inject] private IList<ValidationResult> results;

        [Inject] private ChallengeInstaller.Settings settings;

        public override void InstallBindings()
        {
            // Rebinds the injected list so the controller and view in this container can receive
            // it.
            Container.BindInstance(results);
            Container.BindInterfacesTo<ValidationFeedbackController>().AsSingle();
            
            // Each block comes from a new copy of the prefab in the challenge settings, named
            // ValidationFeedbackBlock.
            Container.BindFactory<ValidationResult, ValidationFeedbackBlock, ValidationFeedbackBlock.Factory>()
                .FromComponentInNewPrefab(settings.ValidationFeedbackBlock)
                .WithGameObjectName("ValidationFeedbackBlock");
        }
    }
}
