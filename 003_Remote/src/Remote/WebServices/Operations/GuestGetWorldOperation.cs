/*
 * Fetches one world for a guest without credentials, passing the world id, the guest's classroom
 * code and a populate-subworlds flag in the URL. The same class serves as both IGetWorldOperation
 * and IWorldOperation.
 */
using Guest.Service;
using hg.ApiWebKit.core.attributes;
using RSG;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Utils;
using Remote.WebServices.Helpers;

namespace Remote.WebServices.Operations {
	
	[HttpGET, HttpPath( "localhost", "/api/public/worlds/{$worldId}?classroom-code={$classroomCode}&populate-subworlds={$populateSubWorlds}" )]
	public class GuestGetWorldOperation : UncredentialedOperation<WorldEntity>, IGetWorldOperation, IWorldOperation {
		
		/// <summary>
		/// Copied from the GuestUser in the constructor and readonly, so every Send on this
		/// instance uses the same code.
		/// </summary>
		[HttpUriSegment]
		private readonly string classroomCode;

		[HttpUriSegment]
		private bool populateSubWorlds;
		public bool PopulateSubWorlds {
			get { return populateSubWorlds; }
			set { populateSubWorlds = value; }
		}
		
		[HttpUriSegment]
		private int worldId;
		public int WorldId {
			get { return worldId; }
			set { worldId = value; }
		}

		public GuestGetWorldOperation( GuestUser user ) {
			classroomCode = user.ClassroomCode;
		}

		public override IPromise<WorldEntity> Send() {
			// An empty code rejects the promise before any request is made.
			if ( classroomCode != "" ) {
				return base.Send();
			}
			return PromiseUtil.Reject<WorldEntity>( new InvalidURISegmentException( "classroomCode", "GuestGetWorldOperation" ));
		}
	}
}
