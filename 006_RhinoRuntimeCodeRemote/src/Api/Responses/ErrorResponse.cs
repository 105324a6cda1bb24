/*
 * Reply carrying an exception's message and stack trace, built by the client on pipe failures and
 * by the server when status fails.
 */
using System.Text.Json.Serialization;

namespace Rhino.Runtime.Code.Remote.Api.Responses
{
  public class ErrorResponse : RemoteResponse
  {
    [JsonPropertyName("message")]
    public string Message { get; set; }
    
    [JsonPropertyName("stackTrace")]
    public string StackTrace { get; set; }
    
    public override string GetTypeTag() => "error";
  }
}
