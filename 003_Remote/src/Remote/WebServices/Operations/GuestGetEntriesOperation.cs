/*
 * Fetches a world's text entries for a guest without credentials. The guest is identified by the
 * classroom code copied from the GuestUser at construction, and both the world id and the code go
 * into the request URL.
 */
using Guest.Service;
using hg.ApiWebKit.core.attributes;
using RSG;
using System.Collections.Generic;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Utils;
using Remote.WebServices.Helpers;

namespace Remote.WebServices.Operations {
	
	[HttpGET, HttpPath( "localhost", "/api/public/TextEntry/{$worldId}?classroom-code={$classroomCode}" )]
	public class GuestGetEntriesOperation : UncredentialedOperation<List<TextEntry>>, IGetEntriesOperation {
		
		/// <summary>
		/// Fixed when the operation is constructed and readonly after that, so a different guest
		/// needs a new operation.
		/// </summary>
		[HttpUriSegment]
		private readonly string classroomCode;

		[HttpUriSegment]
		private int worldId;
		public int WorldId {
			get { return worldId; }
			set { worldId = value; }
		}

		public GuestGetEntriesOperation( GuestUser user ) {
			classroomCode = user.ClassroomCode;
		}

		public override IPromise<List<TextEntry>> Send() {
			if ( classroomCode != "" ) {
				return base.Send();
			}
			return PromiseUtil.Reject<List<TextEntry>>( new InvalidURISegmentException( "classroomCode", "GuestGetEntriesOperation" ));
		}
	}
}
