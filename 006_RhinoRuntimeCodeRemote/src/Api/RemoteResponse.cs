/*
 * Base of every reply, mirroring RemoteRequest. Each subclass is written with its "$type" tag and
 * "$meta" version, and Deserialize reads those first to choose the class for the full parse.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Rhino.Runtime.Code.Remote.Api.Requests;
using Rhino.Runtime.Code.Remote.Api.Responses;

namespace Rhino.Runtime.Code.Remote.Api
{
  public abstract class RemoteResponse
  {
    private class ResponseTypeData
    {
      [JsonPropertyName("$type")]
      public string ResponseType { get; set; }
      
      [JsonPropertyName("$meta")]
      public Meta Meta { get; } = new Meta();
    }

    [JsonPropertyName("$type")]
    public string RequestType => GetTypeTag();
    
    [JsonPropertyName("$meta")]
    public Meta Meta { get; } = new Meta();

    public abstract string GetTypeTag();

    /// <summary>
    /// Null properties are left out of the JSON, so an unset ActiveViewport or StackTrace produces
    /// no key at all.
    /// </summary>
    public virtual string Serialize() => JsonSerializer.Serialize(this, GetType(), new JsonSerializerOptions
    {
      DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
    });
    
    public static RemoteResponse Deserialize(string payload)
    {
      var response = JsonSerializer.Deserialize<ResponseTypeData>(payload);

      if (response.Meta.Version == "1.0")
      {
        // Only the "status" and "script" tags map to classes; any other tag, such as "error" or
        // "exec", yields null.
        return response.ResponseType switch
        {
          "status" => JsonSerializer.Deserialize<RhinoStatusResponse>(payload),
          "script" => JsonSerializer.Deserialize<ScriptExecResponse>(payload),
          _ => null
        };
      }
      
      throw new Exception("Unknown response version");
    }
  }
}
