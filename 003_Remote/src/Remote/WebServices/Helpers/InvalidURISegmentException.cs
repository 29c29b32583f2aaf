/*
 * Exception for an operation's URI segment that is unset or invalid. It builds its message from
 * both arguments and keeps them as read-only properties for callers that inspect the failure.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Responses;

namespace Remote.WebServices.Helpers
{
  public class InvalidURISegmentException : Exception
  {
    public InvalidURISegmentException(string uriSegment, string operationName) : base(
      GenerateMessage(uriSegment, operationName))
    {
      this.OperationName = operationName;
      this.URISegment = uriSegment;
    }

    public string URISegment { get; }
    public string OperationName { get; }

    private static string GenerateMessage(string uriSegment, string operationName)
    {
      // For example, ("WorldId", "DeleteWorldOperation") gives "DeleteWorldOperation - WorldId has
      // not been set or has been set to an invalid value".
      return operationName + " - " + uriSegment + " has not been set or has been set to an invalid value";
    }
  }
}
