/*
 * Status snapshot a server returns about its process: pipe name, process id, name, version and
 * age, plus the active document's title and location and the active viewport's title.
 */
using System.Text.Json.Serialization;
using Rhino.Runtime.Code.Platform;

namespace Rhino.Runtime.Code.Remote.Api.Responses
{
  public class RhinoStatusDocument
  {
    [JsonPropertyName("title")]
    public string Title { get; set; }

    [JsonPropertyName("location")]
    public string Location { get; set; }

    /// <summary>
    /// The parameterless constructor lets the JSON deserializer build the document when a status
    /// reply is read.
    /// </summary>
    public RhinoStatusDocument()
    {
    }

    public RhinoStatusDocument(IPlatformDocument platformDoc)
    {
      // A missing document or missing value becomes an empty string, so these keys are still
      // written despite null-omitting serialization.
      Title = platformDoc?.Title ?? string.Empty;
      Location = platformDoc?.Location ?? string.Empty;
    }
  }
  
  public class RhinoStatusResponse : RemoteResponse
  {
    [JsonPropertyName("pipeId")]
    public string Id { get; set; }

    [JsonPropertyName("processId")]
    public int ProcessId { get; set; }
    
    [JsonPropertyName("processName")]
    public string ProcessName { get; set; }
    
    [JsonPropertyName("processVersion")]
    public string ProcessVersion { get; set; }
    
    [JsonPropertyName("processAge")]
    public int ProcessAge { get; set; }
    
    [JsonPropertyName("activeDoc")]
    public RhinoStatusDocument ActiveDocument { get; set; }
    
    [JsonPropertyName("activeViewport")]
    public string ActiveViewport { get; set; }

    public override string GetTypeTag() => "status";
  }
}
