using System.Collections.Generic;
using hg.ApiWebKit.core.attributes;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;

namespace Remote.WebServices.Operations
{
	/// <summary>
	/// Lists themes without credentials. The per-classroom list comes from
	/// GetThemeByClassroomOperation.
	/// </summary>
	[HttpGET, HttpPath("localhost", "/api/themes/")]
    public class GetThemeOperation : UncredentialedOperation<List<ThemeEntity>>,
        IGetEntityPromiseOperation<List<ThemeEntity>>
    {
    }
}
