/*
 * Fetches one sub-world for a guest without credentials, passing the sub-world id, the guest's
 * classroom code and a withcontent flag in the URL. The code is read from the GuestUser once, at
 * construction, and it is the only value Send validates.
 */
using Guest.Service;
using hg.ApiWebKit.core.attributes;
using RSG;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Utils;
using Remote.WebServices.Helpers;

namespace Remote.WebServices.Operations {
	
	[HttpGET, HttpPath( "localhost", "/api/public/subworlds/{$subWorldID}?classroom-code={$classroomCode}&withcontent={$withContent}" )]
	public class GuestGetSubWorldOperation : UncredentialedOperation<SubWorldEntity>, IGetSubWorldOperation {
		
		[HttpUriSegment]
		private readonly string classroomCode;

		/// <summary>
		/// Sent as the withcontent query value. It stays false unless it is set.
		/// </summary>
		[HttpUriSegment]
		private bool withContent;
		public bool WithContent {
			get { return withContent; }
			set { withContent = value; }
		}
		
		[HttpUriSegment]
		private int subWorldID;
		public int SubWorldID {
			get { return subWorldID; }
			set { subWorldID = value; }
		}

		public GuestGetSubWorldOperation( GuestUser user ) {
			classroomCode = user.ClassroomCode;
		}

		public override IPromise<SubWorldEntity> Send() {
			if ( classroomCode != "" ) {
				return base.Send();
			}
			return PromiseUtil.Reject<SubWorldEntity>( new InvalidURISegmentException( "classroomCode", "GuestGetSubWorldOperation" ));
		}
	}
}
