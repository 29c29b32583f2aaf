/*
 * PUT request that sends a user challenge as a JSON body under a user's challenge path, with a
 * gzip Content-Encoding header. The body is a public field serialized through SerializeJsonNet,
 * assigned directly rather than through a property.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;

namespace Remote.WebServices.Operations {
	
	[HttpPUT, HttpPath( "localhost", "/api/users/{$userID}/userChallenges" ), HttpContentType( "application/json" ), HttpRequestHeader( "Content-Encoding", "gzip" )]
	public class PutUserChallengeOperation : UserChallengeOperation {
		
		[HttpRequestJsonBody( false, Converter = typeof(SerializeJsonNet) )]
		public UserChallengeEntity UserChallengeEntity;

		public PutUserChallengeOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }
	}
}
