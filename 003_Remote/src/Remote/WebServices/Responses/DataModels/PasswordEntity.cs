/*
 * Carries one password string under the JSON key "password".
 */
using System;
using Newtonsoft.Json;

namespace Remote.WebServices.Responses.DataModels
{
	[Serializable]
	public class PasswordEntity
	{
		[JsonProperty("password")]
		public string password;
	}
}
