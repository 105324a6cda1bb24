/*
 * Carries the protocol version "1.0", written under "$meta" in every message.
 */
using System.Text.Json.Serialization;

namespace Rhino.Runtime.Code.Remote.Api
{
  public class Meta
  {
    [JsonPropertyName("version")]
    public string Version { get; } = "1.0";
  }
}
