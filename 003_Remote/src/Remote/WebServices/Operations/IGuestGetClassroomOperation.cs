/*
 * Set ClassroomCode before Send, which promises a classroom entity.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGuestGetClassroomOperation
	{
		string ClassroomCode { get; set; }

		IPromise<ClassroomEntity> Send();
	}
}
