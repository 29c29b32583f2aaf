/*
 * Builds the body for an uncredentialed signup PUT. SetRequestBody packs the account fields into a
 * SignupBody, which is serialized as JSON to form the request.
 */
using Newtonsoft.Json;
using Remote.WAKExtensions.Converters;
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using RSG;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;

namespace Remote.WebServices.Operations {
	
	[HttpPUT, HttpPath( "localhost", "/api/signup" ), HttpContentType( "application/json" )]
	public class SignupOperation : UncredentialedOperation<UserEntity>, ISignupOperation {
		
		[HttpRequestJsonBody( false, Converter = typeof(SerializeJsonNet))]
		public SignupBody RequestBody;

		/// <summary>
		/// Stamps the running application's version from UnityEngine.Application.version into every
		/// body it builds. Calling it again replaces the previous body.
		/// </summary>
		public void SetRequestBody( string username, string password, string displayName, int classroom ) {
			RequestBody = new SignupBody() {
				username = username,
				password = password,
				displayName = displayName,
				classroom = classroom,
				version = UnityEngine.Application.version
			};
		}

		[System.Serializable]
		public class SignupBody {
			[JsonProperty( "username" )]
			public string username;
			[JsonProperty( "password" )]
			public string password;
			/// <summary>
			/// Serialized as display_name, while the C# field keeps the name displayName.
			/// </summary>
			[JsonProperty( "display_name" )]
			public string displayName;
			[JsonProperty( "classroom" )]
			public int classroom;
			[JsonProperty( "version" )]
			public string version;
		}
	}
}
