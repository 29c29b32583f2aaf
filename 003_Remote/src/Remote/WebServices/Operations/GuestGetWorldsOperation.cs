/*
 * Fetches a user's worlds from the public path without credentials. The request is scoped by the
 * guest's classroom code, which is taken once at construction.
 */
using System.Collections.Generic;
using hg.ApiWebKit.core.attributes;
using RSG;
using Remote.WebServices.Helpers;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using SceneChange;
using Guest.Service;
using Utils;

namespace Remote.WebServices.Operations
{
	[HttpGET, HttpPath("localhost", "/api/public/users/{$userID}/worlds?classroom-code={$classroomCode}")]
	public class GuestGetWorldsOperation : UncredentialedOperation<List<WorldEntity>>,
		IGetWorldsOperation
	{
		[HttpUriSegment]
		private readonly string classroomCode;

		[HttpUriSegment]
		private string userID;

		public GuestGetWorldsOperation(GuestUser user)
		{
			classroomCode = user.ClassroomCode;
		}

		public int UserID
		{
			// The id is stored as a string for the path. The getter parses it back and gives -1
			// when it is unset or not a number; for example, before any set, the null field reads
			// as -1.
			get => int.TryParse(userID, out var result) ? result : -1;
			set => userID = value.ToString();
		}

		public override IPromise<List<WorldEntity>> Send()
		{
			if (classroomCode == "")
			{
				return PromiseUtil.Reject<List<WorldEntity>>(
					new InvalidURISegmentException(nameof(classroomCode), nameof(GuestGetWorldsOperation)));
			}

			return base.Send();
		}
	}
}
