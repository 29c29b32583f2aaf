/*
 * Minimal `IOrientationModel` that keeps the orientation in a plain auto-property, with no logic
 * of its own.
 */
using System;
using WorldObject.Base;
using IsoOrientation = Isometric.IsoOrientation;

namespace Character.Models
{
    public class SimpleOrientationModel : IOrientationModel
    {
        public IsoOrientation.IsoOrientationType Orientation { get; set; }
        public event EventHandler<IsoOrientation.IsoOrientationType> OrientationChanged;
    }
}
