/*
 * Mirrors the transform horizontally by setting x scale to -1 or 1. It leaves the transform alone
 * when it or any child, inactive ones included, carries an IsoObject; a nested Zenject factory
 * creates instances.
 */
using IsoTools;
using UnityEngine;
using Zenject;

namespace WorldObject
{
    public class IsoVisualContainer : MonoBehaviour
    {
        public void Flip(bool isFlipped)
        {
            var localScaleX = isFlipped ? -1 : 1;
            if (GetComponentInChildren<IsoObject>(true))
                return;

            transform.localScale = new Vector3(localScaleX, 1, 1);
        }

        public class Factory : PlaceholderFactory<IsoVisualContainer> { }
    }
}
