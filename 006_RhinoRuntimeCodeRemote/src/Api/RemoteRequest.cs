/*
 * Base of every request sent over the pipe. Serializing a subclass writes its own fields plus a
 * "$type" tag and "$meta" version. Deserialize reads those two keys first to pick the concrete
 * class to rebuild.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Rhino.Runtime.Code.Remote.Api.Requests;

namespace Rhino.Runtime.Code.Remote.Api
{
  public abstract class RemoteRequest
  {
    /// <summary>
    /// Minimal envelope used only to read the tag and version before the whole payload is parsed
    /// again as the concrete type.
    /// </summary>
    private class RequestTypeData
    {
      [JsonPropertyName("$type")]
      public string RequestType { get; set; }
      
      [JsonPropertyName("$meta")]
      public Meta Meta { get; } = new Meta();
    }
    
    [JsonPropertyName("$type")]
    public string RequestType => GetTypeTag();
    
    [JsonPropertyName("$meta")]
    public Meta Meta { get; } = new Meta();
    
    public abstract string GetTypeTag();

    public virtual string Serialize() => JsonSerializer.Serialize(this, GetType());

    public static RemoteRequest Deserialize(string payload)
    {
      // A null payload makes JsonSerializer throw, so callers must handle a missing line.
      var request = JsonSerializer.Deserialize<RequestTypeData>(payload);

      if (request.Meta.Version == "1.0")
      {
        return request.RequestType switch
        {
          "script" => JsonSerializer.Deserialize<ScriptExecRequest>(payload),
          "status" => JsonSerializer.Deserialize<RhinoStatusGetRequest>(payload),
          "command" => JsonSerializer.Deserialize<CommandExecRequest>(payload),
          _ => null

        };
      }
      
      throw new Exception("Unknown request version");
    }
  }
}
