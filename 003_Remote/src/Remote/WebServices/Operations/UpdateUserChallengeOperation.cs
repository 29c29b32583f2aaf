/*
 * POST request that updates one user challenge. The entity is serialized as the JSON body through
 * SerializeJsonNet, and its ID fills the {$userChallengeID} path segment.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;

namespace Remote.WebServices.Operations {
	
	[HttpPOST, HttpPath( "localhost", "/api/users/{$userID}/userChallenges/{$userChallengeID}" ), HttpContentType( "application/json" ), HttpRequestHeader( "Content-Encoding", "gzip" )]
	public class UpdateUserChallengeOperation : UserChallengeOperation, IUpdateUserChallengeOperation {
		
		[HttpUriSegment]
		private int userChallengeID;

		[HttpRequestJsonBody( false, Converter = typeof(SerializeJsonNet) )]
		private UserChallengeEntity userChallengeEntity;
		public UserChallengeEntity UserChallengeEntity {
			get { return userChallengeEntity; }
			set {
				userChallengeEntity = value;
				// Copies the entity's ID into the path segment, so assigning the entity is enough
				// to target the request. Assigning null throws here.
				userChallengeID = userChallengeEntity.ID;
			}
		}

		public UpdateUserChallengeOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }
	}
}
