/*
 * Asks the server, without credentials, for the client version string of one platform.
 */
using hg.ApiWebKit.core.attributes;
using Remote.WebServices.Operations.Base;
using UnityEngine;

namespace Remote.WebServices.Operations
{
    [HttpGET, HttpPath("localhost", "/api/client_version/{$platform}")]
    public class GetClientVersionOperation : UncredentialedOperation<string>,
        IGetClientVersionOperation
    {
        [HttpUriSegment] private readonly string platform;

        public GetClientVersionOperation()
        {
            // The platform is fixed at construction, so every instance asks for the windows
            // version.
            platform = "windows";
        }
    }
}
