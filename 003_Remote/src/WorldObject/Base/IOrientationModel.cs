/*
 * A settable isometric orientation, with an OrientationChanged event that carries an
 * IsoOrientationType.
 */
using System;
using Isometric.IsoOrientation;

namespace WorldObject.Base
{
    public interface IOrientationModel
    {
        IsoOrientationType Orientation { get; set; }
        event EventHandler<IsoOrientationType> OrientationChanged;
    }
}
