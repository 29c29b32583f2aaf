/*
 * Fetches the text entries of one world with a credentialed GET, filling the path from WorldId.
 * Send refuses to build the request while WorldId is still zero and returns a rejected promise
 * instead, so callers must set WorldId first.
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
	
	[HttpGET, HttpPath( "localhost", "/api/world/{$worldId}/TextEntry" )]
	public class GetEntriesOperation : CredentialedOperation<List<TextEntry>>, IGetEntriesOperation {
		
		[HttpUriSegment]
		private int worldId;
		public int WorldId {
			get { return worldId; }
			set { worldId = value; }
		}

		public GetEntriesOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }

		public override IPromise<List<TextEntry>> Send() {
			// Zero is the int default, so an id that was never set is caught here before any
			// request goes out.
			if ( WorldId == 0 ) {
				return PromiseUtil.Reject
					<List<TextEntry>>( new InvalidURISegmentException( "worldId", "GetEntriesOperation" ));
			}
			return base.Send();
		}
	}
}
