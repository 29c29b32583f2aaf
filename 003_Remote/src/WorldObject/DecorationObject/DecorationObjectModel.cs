/*
 * Serialisable state of one decoration: its prefab id, its chainable connections and whether its
 * lights are on. Both property setters set Updated and raise a change event, so listeners and the
 * save logic notice edits.
 */
using System;
using Database.Metadata;
using Database.Save;
using Lights;
using Newtonsoft.Json;
using WorldObject.Base;

namespace WorldObject.DecorationObject
{
    public class DecorationObjectModel : WorldObjectModel, ILightableModel
    {
        private ChainableConnections chainableConnections;
        /// <summary>
        /// Lights default to on for new and deserialised objects unless the JSON sets otherwise.
        /// </summary>
        private bool lightState = true;

        #region Contructors
        [JsonConstructor]
        public DecorationObjectModel(DecorationObjectMetadata metadata = null)
        {
            // Without metadata the prefab id falls back to 0.
            PrefabId = metadata != null ? metadata.MetadataId : 0;
            chainableConnections = new ChainableConnections();
        }

        #region Copy
        /// <summary>
        /// Copies the light state and the origin's ChainableConnections value through fields, so no
        /// Updated flag or event fires while copying.
        /// </summary>
        public DecorationObjectModel(DecorationObjectModel originModel) : base(originModel)
        {
            lightState = originModel.lightState;
            chainableConnections = originModel.ChainableConnections;
        }
        #endregion

        #endregion
        [JsonProperty]
        public ChainableConnections ChainableConnections
        {
            get => chainableConnections;
            set
            {
                // Fires on every assignment, including one that repeats the current value.
                Updated = true;
                chainableConnections = value;
                ChainableConnectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler LightStateChanged;

        [JsonProperty]
        public bool LightState
        {
            get => lightState;
            set
            {
                lightState = value;
                Updated = true;
                LightStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ChainableConnectionChanged;
    }
}
