/*
 * Acknowledges a queued job with a fresh lowercase GUID as jobId, unless a deserialized payload
 * supplies one.
 */
using System;
using System.Text.Json.Serialization;

namespace Rhino.Runtime.Code.Remote.Api.Responses
{
  public class RemoteExecResponse : RemoteResponse
  {
    [JsonPropertyName("jobId")]
    public string JobId { get; init; } = Guid.NewGuid().ToString().ToLower(); 
    
    public override string GetTypeTag() => "exec";
  }
}
