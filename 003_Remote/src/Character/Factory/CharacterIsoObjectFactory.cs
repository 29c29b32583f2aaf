/*
 * Adds an `IsoObject` component, through the container, to the injected GameObject. It gives the
 * component a fixed 1 x 1 x 0.36 size and a far-off position.
 */
using IsoTools;
using UnityEngine;
using Zenject;

namespace Character.Factory
{
    public class CharacterIsoObjectFactory : IFactory<IsoObject>
    {
        readonly DiContainer diContainer;
        readonly GameObject gameObject;

        [Inject]
        public CharacterIsoObjectFactory(DiContainer diContainer, GameObject gameObject)
        {
            this.diContainer = diContainer;
            this.gameObject = gameObject;
        }

        public IsoObject Create()
        {
            IsoObject isoObject = diContainer.InstantiateComponent<IsoTools.IsoObject>(gameObject);
            isoObject.size = new Vector3(1, 1, 0.36f);
            // `int.MinValue` becomes -2147483648 as a float on each axis, which parks the object
            // far off the grid until a caller sets a real position.
            isoObject.position = new Vector3(int.MinValue,int.MinValue,int.MinValue);
            return isoObject;
        }
    }
}
