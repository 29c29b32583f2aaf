/*
 * Fetches a classroom's challenges without credentials, using ClassroomCode as the path segment
 * under the public API. Send issues the request only when the code is not the empty string.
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
	
	[HttpGET, HttpPath( "localhost", "/api/public/classroom/{$classroomCode}/challenges" )]
	public class GuestGetChallengesOperation : UncredentialedOperation<List<ChallengeEntity>>, IGuestGetChallengesOperation {
		
		[HttpUriSegment]
		private string classroomCode;
		public string ClassroomCode {
			get { return classroomCode; }
			set { classroomCode = value; }
		}
		
		public override IPromise<List<ChallengeEntity>> Send() {
			// An empty code gets a rejected promise that names ClassroomCode.
			if ( ClassroomCode != "" ) {
				return base.Send();
			}
			return PromiseUtil.Reject<List<ChallengeEntity>>( new InvalidURISegmentException( "ClassroomCode", "GuestGetChallengesOperation" ));
		}
	}
}
