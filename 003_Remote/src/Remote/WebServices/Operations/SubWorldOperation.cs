/*
 * Addresses a single sub-world by id with credentials and returns it as a SubWorldEntity. Send is
 * not overridden, so SubWorldID is not validated here before the base class sends the request.
 */
using hg.ApiWebKit.core.attributes;
using RSG;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Helpers;
using Utils;
using Users.Interfaces;

namespace Remote.WebServices.Operations {
	
	[HttpPath( "localhost", "/api/subworlds/{$subWorldID}" )]
	public class SubWorldOperation : CredentialedOperation<SubWorldEntity> {
		
		[HttpUriSegment]
		private int subWorldID;
		public int SubWorldID {
			get { return subWorldID; }
			set { subWorldID = value; }
		}

		public SubWorldOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }
	}
}
