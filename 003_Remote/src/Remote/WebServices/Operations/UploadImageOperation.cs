/*
 * Uploads a sub-world's image as a PUT with a PNG content type, a gzip content-encoding header and
 * an HttpTimeout of 15, returning the updated SubWorldEntity. Send is not overridden, so neither
 * the id nor the bytes are checked here.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using RSG;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Helpers;
using Utils;
using Users.Interfaces;

namespace Remote.WebServices.Operations {
	[HttpPUT, HttpContentType( "image/png" ), HttpPath( "localhost", "/api/subworlds/{$SubWorldID}/image" ), HttpRequestHeader( "Content-Encoding", "gzip" ), HttpTimeout( 15 )]
	public class UploadImageOperation : CredentialedOperation<SubWorldEntity> {
		
		[HttpUriSegment]
		public int SubWorldID;

		/// <summary>
		/// Sent as the raw request body, not as JSON.
		/// </summary>
		[HttpRequestBinaryBody]
		public byte[] Image;

		public UploadImageOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }
	}
}
