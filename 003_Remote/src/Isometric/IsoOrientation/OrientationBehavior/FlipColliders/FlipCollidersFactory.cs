/*
 * Zenject factory that creates an IFlipColliders for a given IsoObject.
 */
using IsoTools;
using Zenject;

namespace Isometric.IsoOrientation.OrientationBehavior.FlipColliders
{
    public class FlipCollidersFactory : PlaceholderFactory<IsoObject, IFlipColliders>
    {
    }
}
