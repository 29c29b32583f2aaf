/*
 * A comment text with its date, serialized as JSON, where the date travels as Unix time through
 * UnixTimeToDateTimeConverter.
 */
using System;
using Newtonsoft.Json;
using Utils.JSON;

namespace Remote.WebServices.Responses.DataModels
{
	[Serializable]
	public class CommentEntity
	{
		/// <summary>
		/// A null date is replaced by the current local time.
		/// </summary>
		public CommentEntity(string comment, DateTime? date)
		{
			Comment = comment;
			Date = date ?? DateTime.Now;
		}

		/// <summary>
		/// Used by Json.NET, which fills both properties afterwards.
		/// </summary>
		[JsonConstructor]
		public CommentEntity()
		{
		}

		[JsonProperty("comment")]
		public string Comment { get; set; }

		[JsonProperty("date")]
		[JsonConverter( typeof( UnixTimeToDateTimeConverter ) )]
		public DateTime Date { get; set; }
	}
}
