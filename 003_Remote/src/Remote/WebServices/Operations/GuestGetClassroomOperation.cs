/*
 * Looks up a classroom by its code through an unauthenticated public path and refuses to send an
 * empty code.
 */
using hg.ApiWebKit.core.attributes;
using RSG;
using Remote.WebServices.Helpers;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices;
using Users.Interfaces;
using Utils;

namespace Remote.WebServices.Operations
{
	[HttpGET, HttpPath("localhost", "/api/public/classroom/{$classroomCode}")]
	public class GuestGetClassroomOperation : UncredentialedOperation<ClassroomEntity>,
		IGuestGetClassroomOperation
	{
		[HttpUriSegment]
		private string classroomCode;

		public string ClassroomCode
		{
			get { return classroomCode; }
			set { classroomCode = value; }
		}

		public override IPromise<ClassroomEntity> Send()
		{
			// Only the exact empty string is rejected; a null code is not equal to "" and goes on
			// to the request.
			if (ClassroomCode == "")
			{
				return PromiseUtil.Reject<ClassroomEntity>(new InvalidURISegmentException(nameof(ClassroomCode), nameof(GetClassroomOperation)));
			}

			return base.Send();
		}
	}
}
