/*
 * PUT request that sends one sub world entity as a JSON body, with a gzip Content-Encoding header.
 * The subWorldEntity field is the body and is serialized with the SerializeJsonNet converter. The
 * public property only reads and writes that field.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;

namespace Remote.WebServices.Operations {
	
	[HttpPUT, HttpPath( "localhost", "/api/subworlds" ), HttpContentType( "application/json" ), HttpRequestHeader( "Content-Encoding", "gzip" )]
	public class PutSubWorldOperation : SubWorldOperation, IPutSubWorldOperation {
		
		[HttpRequestJsonBody( false, Converter = typeof(SerializeJsonNet) )]
		private SubWorldEntity subWorldEntity;
		public SubWorldEntity SubWorldEntity {
			get { return subWorldEntity; }
			set { subWorldEntity = value; }
		}

		public PutSubWorldOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }
	}
}
