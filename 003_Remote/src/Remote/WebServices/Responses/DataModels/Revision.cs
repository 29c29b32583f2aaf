/*
 * One revision of a student's text, together with the teacher's correction, comment and approval
 * state. All dates go through UnixTimeToDateTimeConverter.
 */
using System;
using Newtonsoft.Json;
using Utils.JSON;

namespace Remote.WebServices.Responses.DataModels
{
	public class Revision
	{
		[JsonProperty("date")]
		[JsonConverter(typeof(UnixTimeToDateTimeConverter))]
		public DateTime Date { get; private set; }
		
		[JsonProperty("id")]
		public int ID { get; set; }
		
		/// <summary>
		/// Serialized under its own field name, because the public StudentText wrapper is marked
		/// JsonIgnore.
		/// </summary>
		[JsonProperty] private string studentText;
		
		[JsonIgnore]
		public string StudentText
		{
			get { return studentText; }
			// Every assignment also stamps Date with the current UTC time. TextEntry.Latest relies
			// on that Date to pick the newest revision.
			set
			{
				studentText = value;
				Date = DateTime.UtcNow;
			}
		}

		[JsonProperty("teacherCorrection")]
		public string TeacherCorrection { get; set; }
		
		[JsonProperty("teacherComment")]
		public string TeacherComment { get; set; }

		[JsonProperty("corrected_on")]
		[JsonConverter( typeof( UnixTimeToDateTimeConverter ) )]
		public DateTime? CorrectedOn { get; private set; }

		/// <summary>
		/// Approved, CorrectedOn and ApprovedOn have private setters, so in this code only
		/// deserialization fills them.
		/// </summary>
		[JsonProperty("is_approved")]
		public bool Approved { get; private set; }

		[JsonProperty("approved_on")]
		[JsonConverter( typeof( UnixTimeToDateTimeConverter ) )]
		public DateTime? ApprovedOn { get; private set; }
	}
}
