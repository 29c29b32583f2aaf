/*
 * Sets up one challenge block's container. It binds the injected challenge combo, the header from
 * child objects, the view on this object, and the controller with its interfaces so Initialize and
 * Dispose are called.
 */
using Remote.WebServices.Responses.MixedEntities;
using UnityEngine;
using Zenject;

namespace UI.UIElements.StudentWorldBlock
{
    public class StudentChallengeBlockInstaller : MonoInstaller
    {
        [Inject]
        private ChallengeCombo challengeCombo;

        public override void InstallBindings()
        {
            Container.BindInstance(challengeCombo);
            Container.Bind<StudentChallengeBlockHeader>().FromComponentInChildren(gameObject).AsSingle();
            Container.Bind<StudentChallengeBlockView>().FromComponentOn(gameObject).AsSingle();
            Container.BindInterfacesAndSelfTo<StudentChallengeBlockController>().AsSingle();
        }
    }
}
