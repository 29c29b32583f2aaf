/*
 * POST request that updates one sub world. SubWorldEntity becomes the JSON body through
 * SerializeJsonNet, and IsIgnoreInitial fills the ignore-initial query value. The sub world id in
 * the path is set on its own; assigning the entity does not change it.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;

namespace Remote.WebServices.Operations {
	
	[HttpPOST, HttpPath( "localhost", "/api/subworlds/{$subWorldID}?ignore-initial={$isIgnoreInitial}" ), HttpContentType( "application/json" ), HttpRequestHeader( "Content-Encoding", "gzip" )]
	public class UpdateSubWorldOperation : SubWorldOperation, IUpdateSubWorldOperation {
		
		/// <summary>
		/// Marked as a URI segment, so its value replaces {$isIgnoreInitial} in the path.
		/// </summary>
		[HttpUriSegment]
		private bool isIgnoreInitial;
		public bool IsIgnoreInitial {
			get { return isIgnoreInitial; }
			set { isIgnoreInitial = value; }
		}

		[HttpRequestJsonBody( false, Converter = typeof(SerializeJsonNet) )]
		private SubWorldEntity subWorldEntity;
		public SubWorldEntity SubWorldEntity {
			get { return subWorldEntity; }
			set { subWorldEntity = value; }
		}

		public UpdateSubWorldOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }
	}
}
