/*
 * Fetches the list of environments with an unauthenticated GET; the class adds only path, verb and
 * result type to its base.
 */
using System.Collections.Generic;
using hg.ApiWebKit.core.attributes;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;

namespace Remote.WebServices.Operations
{
    [HttpGET, HttpPath("localhost", "/api/environments/")]
    public class GetEnvironmentsOperation : UncredentialedOperation<List<EnvironmentEntity>>,
        IGetEntityPromiseOperation<List<EnvironmentEntity>>
    {
    }
}
