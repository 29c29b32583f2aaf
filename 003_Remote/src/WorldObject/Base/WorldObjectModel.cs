/*
 * Base data for a placed object, serialized with Json.NET: an instance id, a prefab id, a position
 * and an orientation. The position and orientation setters ignore unchanged values; otherwise they
 * set Updated and raise a change event. Updated starts true for new and copied models and is
 * cleared after deserialization, so it marks changes made since loading. Equality and hashing use
 * InstanceId alone.
 */
using System;
using System.Runtime.Serialization;
using Isometric.IsoOrientation;
using Newtonsoft.Json;
using UnityEngine;

namespace WorldObject.Base
{
    public abstract class WorldObjectModel : IOrientationModel
    {
        private IsoOrientationType orientation;
        /// <summary>
        /// (-1, -1, -1) is the starting position until one is set or loaded.
        /// </summary>
        private Vector3 position = new Vector3(-1f, -1f, -1f);

        protected WorldObjectModel()
        {
            InstanceId = Guid.NewGuid();
            Updated = true;
        }

        /// <summary>
        /// A copy takes the origin's prefab, position and orientation by writing the fields
        /// directly, so no events fire. It gets a new InstanceId, so it is not Equal to the origin.
        /// </summary>
        protected WorldObjectModel(WorldObjectModel originModel) : this()
        {
            PrefabId = originModel.PrefabId;
            position = originModel.position;
            orientation = originModel.orientation;
        }

        public event EventHandler<Vector3> PositionChanged;
        public event EventHandler<IsoOrientationType> OrientationChanged;

        [JsonIgnore]
        public bool Updated { get; set; }

        /// <summary>
        /// JsonProperty lets Json.NET use the private setter, so a loaded id replaces the one made
        /// by the constructor.
        /// </summary>
        [JsonProperty]
        public Guid InstanceId { get; private set; }

        [JsonProperty]
        public int PrefabId { get; protected set; }

        [JsonProperty]
        public Vector3 Position
        {
            get => position;
            set
            {
                // Unity's Vector3 == allows tiny differences, so a very small move counts as no
                // change.
                if (position == value) return;
                position = value;
                Updated = true;
                PositionChanged?.Invoke(this, value);
            }
        }

        [JsonProperty]
        public IsoOrientationType Orientation
        {
            get => orientation;
            set
            {
                if (orientation == value) return;
                orientation = value;
                Updated = true;
                OrientationChanged?.Invoke(this, value);
            }
        }

        /// <summary>
        /// Json.NET runs this after it fills the properties, whose setters may have set Updated to
        /// true; clearing it here makes a freshly loaded model read as unchanged.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context) => Updated = false;

        public override bool Equals(object obj) => obj is WorldObjectModel other && other.InstanceId == InstanceId;

        public override int GetHashCode() => InstanceId.GetHashCode();
    }
}
