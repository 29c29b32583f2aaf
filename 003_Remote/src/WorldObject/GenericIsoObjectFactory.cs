/*
 * Zenject placeholder factory mapping a prefab to an IsoObject; the container binding decides what
 * Create does.
 */
namespace WorldObject
{
    using IsoTools;

    using UnityEngine;

    using Zenject;

    public class GenericIsoObjectFactory : PlaceholderFactory<GameObject, IsoObject> { }
}
