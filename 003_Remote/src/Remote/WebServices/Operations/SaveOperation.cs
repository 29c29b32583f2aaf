/*
 * Posts a whole save payload as a JSON body to the save path of one world and receives the saved
 * entity back. The world id in the URL does not come from the caller; Send reads it from the
 * payload when it runs.
 */
using Newtonsoft.Json;
using Remote.WAKExtensions.Converters;
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using RSG;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.MixedEntities;
using System;
using Utils;
using Remote.WebServices.Helpers;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;

namespace Remote.WebServices.Operations {
	
	[HttpPOST, HttpPath( "localhost", "/api/save/{$WorldId}" ), HttpContentType( "application/json" ), HttpRequestHeader( "Content-Encoding", "gzip" )]
	public class SaveOperation : CredentialedOperation<SaveEntity>, ISaveOperation {
		
		[HttpUriSegment]
		public int WorldId;

		[HttpRequestJsonBody( false, Converter = typeof(SerializeJsonNet))]
		private SaveEntity saveEntity;
		public SaveEntity SaveEntity {
			get { return saveEntity; }
			set { saveEntity = value; }
		}

		public SaveOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }

		public override IPromise<SaveEntity> Send() {
			// This overwrites any value assigned to WorldId earlier, so SaveEntity and its World
			// must be set before Send. A world ID of 0 leads to a rejected promise.
			WorldId = SaveEntity.World.ID;
			if ( WorldId == 0 ) {
				return PromiseUtil.Reject<SaveEntity>( new InvalidURISegmentException( "WorldId", "SaveOperation" ));
			}
			return base.Send();
		}
	}
}
