/*
 * The serializable JSON form of one sub-world: its ids, build points, light style, content, text
 * entries and links to other sub-worlds. Json.NET's ShouldSerialize methods leave out Content and
 * TextEntries when they are null. SerializeConnections decides whether connectedSubWorlds and
 * isInitial are written at all.
 */
using System.Collections.Generic;
using Database.Save;
using Newtonsoft.Json;
using Worlds.Data;

namespace Remote.WebServices.Responses.DataModels
{
	[System.Serializable]
	public class SubWorldEntity
	{
		[JsonProperty("buildPointValue")]
		public int BuildPointValue;

		[JsonProperty("environmentId")]
		public int EnvironmentId;

		[JsonProperty("id")]
		public int ID;

		[JsonProperty("isInitial")]
		public bool IsInitial;

		[JsonProperty("lightStyle")]
		public LightStyle LightStyle;

		[JsonProperty("wordCounter")]
		public int WordCounter;

		[JsonProperty("world")]
		public int World;

		[JsonProperty("content")]
		public SubWorldData Content;

		[JsonProperty("textEntries")]
		public IList<TextEntry> TextEntries;

		public bool ShouldSerializeTextEntries()
		{
			return TextEntries != null;
		}
		
		public bool ShouldSerializeContent()
		{
			return Content != null;
		}
		
		/// <summary>
		/// Marked JsonIgnore, so it controls the output without appearing in it. It defaults to
		/// true; setting it to false sends a sub-world without its connection data or initial flag.
		/// </summary>
		[JsonIgnore]
		public bool SerializeConnections { get; set; } = true;
		
		public bool ShouldSerializeConnectedSubWorlds()
		{
			return SerializeConnections;
		}

		public bool ShouldSerializeIsInitial()
		{
			return SerializeConnections;
		}
		
		[JsonProperty("connectedSubWorlds")]
		public List<int> ConnectedSubWorlds = new List<int>();

		[JsonProperty("name")]
		public string Name = "";
	}
}
