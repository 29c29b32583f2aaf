/*
 * Generic entity operation specialised to resolve a ThemeEntity list for the ClassroomId set
 * first.
 */
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;

namespace Remote.WebServices.Operations
{
	public interface IGetThemeByClassroomOperation : IGetEntityPromiseOperation<List < ThemeEntity > > 
	{
		int ClassroomId { get; set; }
	}
}
