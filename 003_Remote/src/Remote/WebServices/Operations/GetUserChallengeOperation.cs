/*
 * Defines credentialed GET requests for a user's challenges: one returns the full list for UserID,
 * the other returns a single challenge chosen by user id and challenge id. The single-challenge
 * request gets its UserID path segment from the abstract UserChallengeOperation base, which any
 * operation returning one UserChallengeEntity can share. In this file only the list request checks
 * its id before sending.
 */
using hg.ApiWebKit.core.attributes;
using RSG;
using System.Collections.Generic;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Utils;
using Remote.WebServices.Helpers;
using Users.Interfaces;

namespace Remote.WebServices.Operations {
	
	[HttpGET, HttpPath( "localhost", "/api/users/{$UserID}/userChallenges" )]
	public class GetAllUserChallengesOperation : CredentialedOperation<List<UserChallengeEntity>>, IGetAllUserChallengesOperation {
		
		[HttpUriSegment]
		private int userID;
		public int UserID {
			get { return userID; }
			set { userID = value; }
		}

		public GetAllUserChallengesOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }

		public override IPromise<List<UserChallengeEntity>> Send() {
			// Sends only for a nonzero UserID. An unset id yields a rejected promise carrying an
			// InvalidURISegmentException that names the field.
			if ( UserID != 0 ) {
				return base.Send();
			}
			return PromiseUtil.Reject
				<List<UserChallengeEntity>>( new InvalidURISegmentException( "UserID", "GetAllUserChallengesOperation" ));
		}
	}

	public abstract class UserChallengeOperation : CredentialedOperation<UserChallengeEntity> {
		
		[HttpUriSegment]
		private int userID;
		public int UserID {
			get { return userID; }
			set { userID = value; }
		}

		protected UserChallengeOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }
	}

	/// <summary>
	/// The path is filled from userID, inherited from UserChallengeOperation, and from
	/// userChallengeID. Neither is checked for zero before sending.
	/// </summary>
	[HttpGET, HttpPath( "localhost", "/api/users/{$userID}/userChallenges/{$userChallengeID}" )]
	public class GetUserChallengeOperation : UserChallengeOperation, IGetUserChallengeOperation {
		
		[HttpUriSegment]
		private int userChallengeID;
		public int UserChallengeID {
			get { return userChallengeID; }
			set { userChallengeID = value; }
		}

		public GetUserChallengeOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }
	}
}
