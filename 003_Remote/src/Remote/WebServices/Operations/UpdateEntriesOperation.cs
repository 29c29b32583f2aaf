/*
 * Posts a list of text entries as a JSON body to one sub-world's TextEntry path and receives the
 * stored list back. SubWorldId and TextsEntries are public fields that the caller sets directly,
 * and Send rejects the request if either is left at its default.
 */
using Newtonsoft.Json;
using Remote.WAKExtensions.Converters;
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using RSG;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using System.Collections.Generic;
using Utils;
using Remote.WebServices.Helpers;
using Users.Interfaces;

namespace Remote.WebServices.Operations {
	
	[HttpPOST, HttpPath( "localhost", "/api/subworlds/{$SubWorldId}/TextEntry" ), HttpContentType( "application/json" ), HttpRequestHeader( "Content-Encoding", "gzip" )]
	public class UpdateEntriesOperation : CredentialedOperation<List<TextEntry>> {
		
		[HttpUriSegment]
		public int SubWorldId;

		[HttpRequestJsonBody( false, Converter = typeof(SerializeJsonNet) )]
		public List<TextEntry> TextsEntries;

		public UpdateEntriesOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }

		public override IPromise<List<TextEntry>> Send() {
			// Zero is the default for an int that was never set.
			if ( SubWorldId == 0 ) {
				return PromiseUtil.Reject
					<List<TextEntry>>( new InvalidURISegmentException( "SubWorldId", "GetEntriesOperation" ));
			}
			// Only null is rejected. An empty list passes this check and is serialized as an empty
			// JSON array.
			if (TextsEntries == null) {
				return PromiseUtil.Reject
					<List<TextEntry>>( new InvalidURISegmentException( "TextsEntries", "UpdateEntriesOperation" ));
			}
			return base.Send();
		}
	}
}
