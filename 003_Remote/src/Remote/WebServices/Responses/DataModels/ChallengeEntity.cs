/*
 * Represents a classroom challenge exchanged as JSON. Its status is held in the public enum
 * ChallengeStatus. The JSON field "status" passes through a private string property that parses
 * incoming text into that enum and formats it back out.
 */
using System;
using Constants;
using Database.Rules;
using Newtonsoft.Json;
using UnityEngine;

namespace Remote.WebServices.Responses.DataModels
{
	public class ChallengeEntity
	{
		public ChallengeEntity()
		{
			Rules = new ChallengeRules();
		}

		[JsonProperty("id")]
		public int ID { get; set; }

		[JsonProperty("is_highlighted")]
		public bool IsHighlighted { get; set; }
		
		[JsonProperty("is_visible")]
		public bool IsVisible { get; set; }
		
		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("rules")]
		public ChallengeRules Rules { get; set; }
		
		[JsonProperty("classroom_id")]
		public int ClassroomID { get; set; }
		
		/// <summary>
		/// Json.NET still serializes this private property because of JsonProperty. A null or
		/// unparsable value is logged and becomes OPEN, so deserialization does not fail.
		/// </summary>
		[JsonProperty("status")]
		private string Status
		{
			get { return ChallengeStatus.ToString(); }
			set
			{
				try
				{
					ChallengeStatus = (ChallengeStatus) Enum.Parse(typeof(ChallengeStatus), value);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					ChallengeStatus = ChallengeStatus.OPEN;
				}
			}
		}

		public ChallengeStatus ChallengeStatus;

		/// <summary>
		/// Compares ID, name, description, rules (through Rules.Equals), classroom and status
		/// string. IsHighlighted and IsVisible are not compared. The argument must be non-null.
		/// </summary>
		public bool Equals(ChallengeEntity challenge)
		{
			return ID == challenge.ID &&
				   Name == challenge.Name &&
				   Description == challenge.Description &&
				   Rules.Equals(challenge.Rules) &&
				   ClassroomID == challenge.ClassroomID &&
				   Status == challenge.Status;
		}
	}
}
