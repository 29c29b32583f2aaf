/*
 * Serialisable NPC state: prefab id and the AI flag, whose setter marks the model Updated and
 * raises an event only on a real change.
 */
using System;
using Database.Metadata;
using Newtonsoft.Json;
using WorldObject.Base;

namespace WorldObject.NPCObject
{
    [Serializable]
    public class NPCObjectModel : WorldObjectModel
    {
        /// <summary>
        /// AI is off by default.
        /// </summary>
        private bool aiEnabled;

        [JsonConstructor]
        public NPCObjectModel(NPCMetadata metadata = null)
        {
            // Without metadata the prefab id falls back to 0.
            PrefabId = metadata != null ? metadata.MetadataId : 0;
        }

        #region Copy

        public NPCObjectModel(NPCObjectModel originModel) : base(originModel)
        {
            aiEnabled = originModel.aiEnabled;
        }
        #endregion

        [JsonProperty]
        public bool AIEnabled
        {
            get => aiEnabled;
            set
            {
                // Assigning the current value returns early: Updated is not set and no event
                // fires.
                if (value == aiEnabled)
                {
                    return;
                }

                Updated = true;
                aiEnabled = value;
                AIChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler AIChangedEvent;
    }
}
