/*
 * Describes a script for the server to queue: its location, which the server turns into a Uri to
 * run, the language id and version, and a configs string.
 */
using System.Text.Json.Serialization;

namespace Rhino.Runtime.Code.Remote.Api.Requests
{
  public class ScriptLanguage
  {
    [JsonPropertyName("id")]
    public string Id { get; set; }
    
    [JsonPropertyName("version")]
    public string Version { get; set; }
  }
    
  public class ScriptExecRequest : RemoteExecRequest
  {
    [JsonPropertyName("location")]
    public string Location { get; set; }
    
    [JsonPropertyName("language")]
    public ScriptLanguage Language { get; set; }
    
    [JsonPropertyName("configs")]
    public string Configs { get; set; }
      
    public override string GetTypeTag() => "script";
  }
}
