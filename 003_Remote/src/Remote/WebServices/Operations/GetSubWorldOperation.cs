/*
 * GET request for one sub world. The withContent field is marked HttpUriSegment, so its value
 * fills the {$withContent} placeholder in the query string. The WithContent property only reads
 * and writes that field.
 */
using hg.ApiWebKit.core.attributes;
using Users.Interfaces;

namespace Remote.WebServices.Operations {
	
	[HttpGET, HttpPath( "localhost", "/api/subworlds/{$subWorldID}?withcontent={$withContent}" )]
	public class GetSubWorldOperation : SubWorldOperation, IGetSubWorldOperation {
		
		[HttpUriSegment]
		private bool withContent;
		public bool WithContent {
			get { return withContent; }
			set { withContent = value; }
		}

		public GetSubWorldOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }
	}
}
