/*
 * Posts a list of sub-world order entries as a JSON body declared as gzip-encoded, and receives
 * the resulting sub-worlds. Send is not overridden, so SubWorldOrderEntities is not checked here
 * before the base class serializes it.
 */
using Newtonsoft.Json;
using Remote.WAKExtensions.Converters;
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using RSG;
using System.Collections.Generic;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;

namespace Remote.WebServices.Operations {
	
	[HttpPOST, HttpPath( "localhost", "/api/update-subworld-positions" ), HttpContentType( "application/json" ), HttpRequestHeader( "Content-Encoding", "gzip" )]
	public class OrderDeleteSubworldsOperation : CredentialedOperation<List<SubWorldEntity>>, IOrderDeleteSubworldsOperation {
		
		/// <summary>
		/// Serialized through the SerializeJsonNet converter to form the whole request body.
		/// </summary>
		[HttpRequestJsonBody( false, Converter = typeof( SerializeJsonNet ))]
		private List<SubWorldOrderEntity> subWorldOrderEntities;
		public List<SubWorldOrderEntity> SubWorldOrderEntities {
			get { return subWorldOrderEntities; }
			set { subWorldOrderEntities = value; }
		}

		public OrderDeleteSubworldsOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }
	}
}
