/*
 * Request to run a named command with an argument string, tagged "command" on the wire.
 */
using System.Text.Json.Serialization;

namespace Rhino.Runtime.Code.Remote.Api.Requests
{
  public class CommandExecRequest : RemoteExecRequest
  {
    [JsonPropertyName("command")]
    public string Command { get; set; }
    
    [JsonPropertyName("args")]
    public string Args { get; set; }
      
    public override string GetTypeTag() => "command";
  }
}
