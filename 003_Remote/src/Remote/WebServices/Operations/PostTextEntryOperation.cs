/*
 * Posts a single text entry to a path keyed by its ID, sending the entry as a JSON body with the
 * v2 accept-version header. Setting TextEntry also copies the entry's SubWorldId and ID into
 * private fields, so the property must be set before Send. Send rejects the request when no
 * sub-world id or no entry was set.
 */
using Newtonsoft.Json;
using Remote.WAKExtensions.Converters;
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.mappers;
using RSG;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Utils;
using Remote.WebServices.Helpers;
using Users.Interfaces;

namespace Remote.WebServices.Operations {
	
	[HttpPOST, HttpPath( "localhost", "/api/TextEntry/{$textEntryId}" ), HttpRequestHeader( "X-ACCEPT-VERSION", "v2" ), HttpContentType( "application/json" ), HttpRequestHeader( "Content-Encoding", "gzip" )]
	public class PostTextEntryOperation : CredentialedOperation<TextEntry>, IUploadTextEntryOperation {
		
		[HttpUriSegment]
		private int subWorldId;
		
		[HttpRequestJsonBody( false, Converter = typeof(SerializeJsonNet) )]
		private TextEntry textEntry;
		public TextEntry TextEntry {
			get { return textEntry; }
			set {
				// Copying here keeps the URI segments in step with the entry, and assigning a new
				// entry replaces both values.
				textEntry = value;
				subWorldId = textEntry.SubWorldId;
				textEntryId = textEntry.ID;
			}
		}

		[HttpUriSegment]
		private int textEntryId;
		
		public PostTextEntryOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }

		public override IPromise<TextEntry> Send() {
			// The sub-world id is tested before the entry itself.
			if ( subWorldId == 0 ) {
				return PromiseUtil.Reject
					<TextEntry>( new InvalidURISegmentException( "subWorldId", "GetEntriesOperation" ));
			}
			if ( textEntry == null ) {
				return PromiseUtil.Reject
					<TextEntry>( new InvalidURISegmentException( "textEntry", "PostTextEntryOperation" ));
			}
			return base.Send();
		}
	}
}
