/*
 * Creates one character from the template prefab and binds the new object and its components into
 * the Zenject container for the character's context. It first binds a default orientation model
 * only if none resolves, and then instantiates the prefab. Every later binding reads the stored
 * `gameObject`, so the instantiation must come first. Components that already exist on the prefab
 * are looked up with `FromComponentOn`. `CharacterView`, and `AnimatedObjectsBehaviour` when an
 * Animator exists, are added as new components.
 */
using Animation;
using Character.Commands;
using UnityEngine;
using Zenject;
using Installers.ScriptableObjects;
using Character.Models;
using Character.View;
using WorldObject.Base;
using WorldObject.NPCObject;
using Utils.DepthSorters;
using WorldEditing.Behavior;
using Character.Controller;


namespace Character
{
    public class CharacterViewInstaller : Installer<CharacterViewInstaller>
    {
        /// <summary>
        /// Zenject fills this field on the installer before `InstallBindings` runs, and the
        /// template prefab is read from it.
        /// </summary>
        [Inject]
        private CharacterPrefabs characterPrefabs;

        GameObject gameObject;

        public override void InstallBindings()
        {
            // `TryResolve` returns null when nothing is bound, so an orientation model already
            // bound upstream is kept and this one is never created.
            if (Container.TryResolve<IOrientationModel>() == null)
            {
                Container.Bind<IOrientationModel>()
                         .To<SimpleOrientationModel>()
                         .AsSingle()
                         .IfNotBound();
            }

            gameObject = Container.InstantiatePrefab(characterPrefabs.characterTemplatePrefab);

            Container.Bind<GameObject>().FromInstance(gameObject).AsSingle();
            Container.Bind<CharacterAppearanceModel>().FromComponentOn(gameObject).AsSingle();
            Container.Bind<NPCAnimationEventHandler>().FromComponentOn(gameObject).AsSingle();
            Container.Bind<CharacterView>().FromNewComponentOn(gameObject).AsSingle();
            Container.BindInterfacesAndSelfTo<CharacterActionController>().AsSingle();

            // This Animator binding is visible only to `CharacterAnimator`, so other classes
            // asking for an Animator do not receive this one.
            Container.Bind<Animator>().FromComponentOn(gameObject).WhenInjectedInto<CharacterAnimator>();
            Container.Bind<CharacterAnimator>().AsSingle();

            Container.Bind<SortingGroupDepthSorter>().FromComponentOn(gameObject).AsSingle();
            // The new component is bound only when the object or any child has an Animator.
            // Without one, nothing is bound, and resolving `AnimatedObjectsBehaviour` fails.
            if (gameObject.GetComponentInChildren<Animator>() != null)
                Container.Bind<AnimatedObjectsBehaviour>().FromNewComponentOn(gameObject).AsSingle();

            Container.Bind<PCAppearanceFromMetaCommand>().AsSingle();
        }
    }
}
