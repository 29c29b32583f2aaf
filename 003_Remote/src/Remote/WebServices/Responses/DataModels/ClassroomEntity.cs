/*
 * Describes a classroom with its manager, rules, language and students as JSON. The string field
 * "status_in_class" is mapped onto the ClassroomStatus enum through a private property. Students
 * starts as an empty list, so code can add to it before any data arrives.
 */
using System;
using System.Collections.Generic;
using Database.Rules;
using Newtonsoft.Json;
using Users;
using UnityEngine;

namespace Remote.WebServices.Responses.DataModels
{
	public class ClassroomEntity
	{
		public ClassroomEntity()
		{
			Students = new List<UserEntity>();
		}

		[JsonProperty("id")]
		public int ID { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("manager")]
		public UserEntity Manager { get; set; }

		[JsonProperty("rules")]
		public ClassRules Rules { get; set; }

		[JsonProperty("students")]
		public List<UserEntity> Students { get; set; }

		[JsonProperty("language")]
		public LanguageEntity Language { get; set; }
		
		/// <summary>
		/// Parses the JSON string with Enum.Parse. A null or unknown value is logged and treated as
		/// CONFIRMED.
		/// </summary>
		[JsonProperty("status_in_class")]
		private string classroomStatus
		{
			get { return ClassroomStatus.ToString(); }
			set
			{
				try
				{
					ClassroomStatus = (ClassroomStatus) Enum.Parse(typeof(ClassroomStatus), value);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					ClassroomStatus = ClassroomStatus.CONFIRMED;
				}
			}
		}
		
		/// <summary>
		/// Defaults to CONFIRMED, so a response without the field reads the same as a failed parse.
		/// </summary>
		public ClassroomStatus ClassroomStatus = ClassroomStatus.CONFIRMED;
	}
}
