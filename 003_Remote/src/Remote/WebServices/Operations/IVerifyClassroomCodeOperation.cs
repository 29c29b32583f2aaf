/*
 * Set ClassroomCode, IsFull and ShowSpinner before Send, which promises a VerifyClassroomResponse.
 */
using Remote.WebServices.Responses.MixedEntities;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IVerifyClassroomCodeOperation
	{
		string ClassroomCode { get; set; }
		bool IsFull { get; set; }
		bool ShowSpinner { get; set; }

		IPromise<VerifyClassroomResponse> Send();
	}
}
