/*
 * Client side of the pipe protocol. Each call opens a fresh connection to one server pipe, writes
 * one JSON request line, reads one JSON reply line and closes. Failures come back as ErrorResponse
 * objects instead of exceptions, and the typed helpers turn any reply of the wrong type into null.
 * GetInstances uses this to probe every discovered pipe in turn and keeps only the servers that
 * answer with a status.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using Rhino.Runtime.Code.Logging;
using Rhino.Runtime.Code.Remote.Api;
using Rhino.Runtime.Code.Remote.Api.Requests;
using Rhino.Runtime.Code.Remote.Api.Responses;

#endregion

namespace Rhino.Runtime.Code.Remote.Client
{
  public class RCRPipeClient : IRemoteClient
  {
    public static ILogger Logger { get; set; } = null;

    // Since pipes and maybe more are 1-1 port/socket vs process, the "id" is just
    // the pipe name
    public RCPPipeInfo PipeInfo { get; }

    /// <summary>
    /// serverId is a pipe path; the RCPPipeInfo constructor throws if it lacks the prefix-and-pid
    /// pattern.
    /// </summary>
    public RCRPipeClient(string serverId)
    {
      PipeInfo = new RCPPipeInfo(serverId);
    }

    public RCRPipeClient(RCPPipeInfo pipeInfo)
    {
      PipeInfo = pipeInfo;
    }

    async Task<IEnumerable<RhinoStatusResponse>> IRemoteClient.GetInstances()
    {
      return await GetInstances();
    }

    /// <summary>
    /// Pipes are probed one after another, each waiting up to the 50 ms connect timeout. A stale
    /// pipe entry just yields an ErrorResponse, which GetStatusAsync turns into null, and it is
    /// skipped.
    /// </summary>
    public static async Task<IEnumerable<RhinoStatusResponse>> GetInstances()
    {
      var rhinoStats = new List<RhinoStatusResponse>();
      var pipes = RCPPipeInfo.GetPipes();
      foreach (var pipe in pipes)
      {
        Logger?.Debug("Found pipe at " + pipe.Location);
        
        var client = new RCRPipeClient(pipe);
        var status = await client.GetStatusAsync();
        if (status != null) rhinoStats.Add(status);
      }
      return rhinoStats;
    }
    
    public async Task<RhinoStatusResponse> GetStatusAsync()
    {
      var request = new RhinoStatusGetRequest();
      if (await PostAsync(request) is RhinoStatusResponse statusResponse)
      {
        return statusResponse;
      }
      return null;
    }

    public async Task<ScriptExecResponse> PostExecuteScriptAsync(ScriptExecRequest script)
    {
      if (await PostAsync(script) is ScriptExecResponse scriptResponse)
      {
        return scriptResponse;
      }
      return null;
    }

    async Task<RemoteResponse> PostAsync(RemoteRequest request)
    {
      // Runs the blocking pipe calls on a pool thread so that awaiting callers are not blocked.
      return await Task.Run((() =>
      {
        Logger?.Debug("Connecting => " + PipeInfo.Name);
        using (var pipeClient = new NamedPipeClientStream(".", PipeInfo.Name, PipeDirection.InOut))
        {
          try
          {
            // Waits at most 50 ms for a listening server; otherwise Connect throws
            // TimeoutException, which is handled below.
            pipeClient.Connect(50);
            var writer = new StreamWriter(pipeClient);
            var reader = new StreamReader(pipeClient);

            var requestPayload = request.Serialize();
            Logger?.Debug("Request => " + requestPayload);
            writer.WriteLine(requestPayload);
            // The reply is a single line, so the request must be flushed out of the writer's
            // buffer before reading, or both ends would wait.
            writer.Flush();
            string responsePayload = reader.ReadLine();
            Logger?.Debug("Response => " + responsePayload);

            return RemoteResponse.Deserialize(responsePayload);
          }
          catch (TimeoutException te)
          {
            Logger?.Error("Post timeout on " + PipeInfo.Name);
            return new ErrorResponse
            {
              Message = te.Message,
              StackTrace = te.StackTrace,
            };
          }
          catch (Exception x)
          {
            Logger?.Error("Post error " + x.Message);
            return new ErrorResponse
            {
              Message = x.Message,
              StackTrace = x.StackTrace,
            };
          }
        }
      }));
    }
  }
}
