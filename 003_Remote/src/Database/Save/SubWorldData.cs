/*
 * Holds the JSON-serialized contents of a sub-world: its decoration objects, NPCs and passages.
 * Each list starts empty, so a newly constructed instance has no null lists.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using WorldObject.DecorationObject;
using WorldObject.NPCObject;

namespace Database.Save
{
    public class SubWorldData
    {
        [JsonProperty]
        public List<DecorationObjectModel> DecorationObjectInstances = new List<DecorationObjectModel>();

        [JsonProperty]
        public List<NPCObjectModel> NPCInstances = new List<NPCObjectModel>();

        [JsonProperty]
        public List<PassageInstance> PassageInstances = new List<PassageInstance>();
    }
}
