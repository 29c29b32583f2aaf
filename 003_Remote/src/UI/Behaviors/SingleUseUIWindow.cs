/*
 * A window that destroys its GameObject once it has closed. Hide adds the destroy handler to
 * WindowClosed before calling the base hide. CustomFactory instantiates the prefab through the
 * container so the window's dependencies are injected.
 */
using UnityEngine;
using Zenject;

namespace UI.Behaviors
{
    public class SingleUseUIWindow : BaseUIWindow
    {
        public override void Hide(IUIManager enforcer)
        {
            WindowClosed += (sender, args) => Destroy(gameObject);
            base.Hide(enforcer);
        }

        public class CustomFactory : IFactory<GameObject, SingleUseUIWindow>
        {
            private readonly DiContainer diContainer;

            [Inject]
            public CustomFactory(DiContainer diContainer)
            {
                this.diContainer = diContainer;
            }

            public SingleUseUIWindow Create(GameObject prefab)
            {
                return diContainer.InstantiatePrefabForComponent<SingleUseUIWindow>(prefab);
            }
        }
    }
}
