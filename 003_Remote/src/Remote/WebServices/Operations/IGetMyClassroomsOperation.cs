/*
 * Parameterless web operation whose Send resolves with a ClassroomEntity list.
 */
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGetMyClassroomsOperation
	{
		IPromise<List<ClassroomEntity>> Send();
	}
}
