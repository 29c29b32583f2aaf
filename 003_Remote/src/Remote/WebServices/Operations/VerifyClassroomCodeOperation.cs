/*
 * Checks a classroom code with an unauthenticated GET that puts classroomCode in the path and
 * isFull in the query string. Both are plain fields set through properties, and Send is inherited
 * unchanged, so neither value is checked before sending.
 */
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.core.http;
using hg.ApiWebKit.mappers;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Operations.Base;
using Remote.WebServices.Responses.MixedEntities;

namespace Remote.WebServices.Operations
{
  [HttpPath("localhost", "/api/classroom/code/{$classroomCode}?is-full={$isFull}")]
  [HttpContentType("application/json")]
  [HttpGET]
  public class VerifyClassroomCodeOperation : UncredentialedOperation<VerifyClassroomResponse>, IVerifyClassroomCodeOperation
  {
    [HttpUriSegment] [UsedImplicitly] private string classroomCode;
    [HttpUriSegment]                  private bool   isFull;

    public bool IsFull
    {
      get => this.isFull;
      set => this.isFull = value;
    }

    public string ClassroomCode
    {
      get => this.classroomCode;
      set => this.classroomCode = value;
    }
  }
}
