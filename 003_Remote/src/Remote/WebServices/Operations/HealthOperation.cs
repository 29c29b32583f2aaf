/*
 * Plain GET to the health path, deriving straight from HttpOperation with no credentials and no
 * typed result.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.core.http;
using hg.ApiWebKit.mappers;

namespace Remote.WebServices.Operations
{
    [HttpContentType("application/json"), HttpGET, HttpPath("localhost", "/health")]
    public class HealthOperation : HttpOperation
    {
    }
}
