/*
 * Puts a text entry as a JSON body to a fixed path that has no id in it. Setting TextEntry copies
 * its SubWorldId into a private field. Send then rejects the request with an
 * InvalidURISegmentException unless that id is nonzero, an entry is set, and the entry carries at
 * least one revision.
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
	
	[HttpPUT, HttpPath( "localhost", "/api/TextEntry" ), HttpContentType( "application/json" ), HttpRequestHeader( "Content-Encoding", "gzip" )]
	public class PutTextEntryOperation : CredentialedOperation<TextEntry>, IUploadTextEntryOperation {
		
		[HttpUriSegment]
		private int subWorldId;

		[HttpRequestJsonBody( false, Converter = typeof(SerializeJsonNet) )]
		private TextEntry textEntry;
		public TextEntry TextEntry {
			get { return textEntry; }
			set {
				textEntry = value;
				// Only the sub-world id is copied. The entry's own ID is not used by this
				// operation.
				subWorldId = textEntry.SubWorldId;
			}
		}
		
		public PutTextEntryOperation( 
				LoginToken loginToken, 
				IPlayer loggedInUser, 
				ILoginManager loginManager,
				SceneChange.SceneChangeManager sceneChangeManager ) : base( loginToken, loggedInUser, loginManager, sceneChangeManager ) { }

		public override IPromise<TextEntry> Send() {
			if ( subWorldId == 0 ) {
				return PromiseUtil.Reject
					<TextEntry>( new InvalidURISegmentException( "subWorldId", "GetEntriesOperation" ));
			}
			if ( TextEntry == null ) {
				return PromiseUtil.Reject
					<TextEntry>( new InvalidURISegmentException( "TextEntry", "PutTextEntryOperation" ));
			}
			// A null Revisions list and an empty one both count as missing. For example, an entry
			// whose Revisions.Count is 0 is rejected without contacting the server.
			if ( TextEntry.Revisions == null || TextEntry.Revisions.Count == 0 ) {
				return PromiseUtil.Reject
					<TextEntry>( new InvalidURISegmentException( "Revisions", "PutTextEntryOperation" ));
			}
			return base.Send();
		}
	}
}
