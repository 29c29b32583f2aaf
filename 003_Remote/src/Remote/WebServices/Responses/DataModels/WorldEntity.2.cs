/*
 * Describes a world as exchanged in JSON. Island type and world type arrive as strings and are
 * parsed into enum fields by private properties that never throw: empty input or an unknown name
 * falls back to a default and logs the failure. Subworlds are never written back, while their ids
 * are.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;
using Utils.JSON;
using Worlds.Data;

namespace Remote.WebServices.Responses.DataModels
{
    public class WorldEntity
    {
        [JsonProperty("classroom_id")] public int ClassroomID;

        [JsonProperty("description")] public string Description;

        [JsonProperty("id")] public int ID;

        /// <summary>
        /// Stays NotSpecified when the payload omits island_type, since the setter below runs only
        /// when the key is present.
        /// </summary>
        public SubWorldSize IslandType = SubWorldSize.NotSpecified;

        [JsonProperty("island_type")]
        private string IslandTypeString
        {
            get => IslandType.ToString();
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        IslandType = SubWorldSize.NotSpecified;
                    }
                    else
                    {
	                    // Enum.Parse also accepts numeric strings, so "7" yields a SubWorldSize
	                    // value even if no member has it.
	                    IslandType = (SubWorldSize) Enum.Parse(typeof(SubWorldSize), value);
                    }
                }
                catch (Exception ex)
                {
                    // Logs and falls back instead of rethrowing, so one bad island type does not
                    // make deserialization of the world throw.
                    Debug.LogException(ex);
                    IslandType = SubWorldSize.NotSpecified;
                }
            }
        }

        [JsonProperty("name")] public string Name;

        [JsonProperty("public")] public bool Public;

        [JsonProperty("subworld_ids")] public List<int> SubworldIDs;

        [JsonProperty("subworlds")] public List<SubWorldEntity> Subworlds;

        [JsonProperty("student_id")] public int UserID;

        [JsonProperty("version")]
        [JsonConverter(typeof(NullToZeroConverter))]
        public float Version;

        [JsonProperty("type")]
        private string WorldTypeString
        {
            get => WorldType.ToString();
            set
            {
                try
                {
					// An empty or missing type means a student world; unknown names are logged and
					// also fall back to StudentWorld.
					if(string.IsNullOrEmpty(value))
                        WorldType = WorldType.StudentWorld;
                    else
                        WorldType = (WorldType)Enum.Parse(typeof(WorldType), value);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    WorldType = WorldType.StudentWorld;
                }
            }
        }

        /// <summary>
        /// Left at the enum's default when the payload has no type key, because the setter above
        /// runs only when the key is present.
        /// </summary>
        public WorldType WorldType;

        public WorldEntity()
        {
            Name = "";
            Description = "";
            Subworlds = new List<SubWorldEntity>();
            SubworldIDs = new List<int>();
        }

        /// <summary>
        /// Newtonsoft ShouldSerialize pattern: Subworlds is never written, while SubworldIDs still
        /// is.
        /// </summary>
        [UsedImplicitly]
        public bool ShouldSerializeSubworlds()
        {
            return false;
        }
    }
}
