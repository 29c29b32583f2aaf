/*
 * Fetches a classroom entity for the ClassId assigned before Send is called.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGetClassroomOperation
    {
        int ClassId { get; set; }

        IPromise<ClassroomEntity> Send();
    }
}
