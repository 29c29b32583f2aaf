/*
 * Adds light support to an object: a LightableController bound to itself and its interfaces, and a
 * LightableView component created on the object at install time.
 */
using Lights;
using Zenject;
using UnityEngine;

namespace WorldObject.Base
{
    public class LightableObjectInstaller : Installer<LightableObjectInstaller>
    {
        [Inject]
        private GameObject gameObject;
        public override void InstallBindings()
        {
            // ObjectController takes ILightable as an optional argument, so objects without this
            // installer still inject, with it left null.
            Container.BindInterfacesAndSelfTo<LightableController>()
                .AsSingle();
            
            Container.Bind<LightableView>()
                .FromNewComponentOn(gameObject)
                .AsSingle()
                .NonLazy();
        }
    }
}
