/*
 * Pipe server that answers one request per connection on a background thread and defers execution
 * requests to the platform's idle event. Serve loops creating a pipe named after this process and
 * reads one request line. It then either replies with a status snapshot, or enqueues the job and
 * replies at once with a job id. TakeOneRequest, attached to Idle by Start, later dequeues one job
 * per idle call and runs it, so nothing is served or executed until Start is called.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Logging;
using Rhino.Runtime.Code.Platform;
using Rhino.Runtime.Code.Patterns;
using Rhino.Runtime.Code.Remote.Api;
using Rhino.Runtime.Code.Remote.Api.Requests;
using Rhino.Runtime.Code.Remote.Api.Responses;
using Rhino.Runtime.Code.Remote.Client;
using Rhino.Runtime.Code.Storage;

namespace Rhino.Runtime.Code.Remote.Server
{
  public class RCRPipeServer : IRemoteServer
  {
    public RCPPipeInfo PipeInfo { get; }= new RCPPipeInfo();
    
    /// <summary>
    /// Static, so it is shared by all server instances: a job enqueued by any Serve loop may be run
    /// by any instance's idle handler.
    /// </summary>
    private static readonly ConcurrentQueue<RemoteExecRequest> s_jobQueue = new ConcurrentQueue<RemoteExecRequest>();

    private readonly IPlatform _platform;
    private readonly ILogger _logger;
    private readonly Thread _thread;

    public RCRPipeServer(IPlatform platform, ILogger logger)
    {
      _platform = platform;
      _logger = logger;
      // Background thread, so the endless Serve loop does not keep the process alive on exit.
      _thread = new Thread(Serve) {IsBackground = true};
    }

    public void Start()
    {
      _logger?.Info($"RhinoCode server starting on {PipeInfo.Location}");
      _thread.Start();
      _platform.Idle += TakeOneRequest;
      
      AppDomain.CurrentDomain.UnhandledException += (s, e) => 
      {
        Stop();        
      };
    }

    public void Stop()
    {
      PurgePipe(PipeInfo);
    }

    public RemoteResponse GetStatus(RhinoStatusGetRequest status)
    {
      _logger.Info($"RhinoCode server received status request: {status}");
      try
      {
        // ProcessAge is whole minutes since process start, rounded to nearest, so 90.6 minutes
        // gives 91. A null active document yields an empty title and location, and a null viewport
        // title is left out of the reply JSON.
        return new RhinoStatusResponse
        {
          Id = PipeInfo.Name,
          ProcessId = PipeInfo.ProcessId,
          ProcessName = Process.GetCurrentProcess().ProcessName,
          ProcessVersion = _platform.Id.Version.ToString(),
          ProcessAge = Convert.ToInt32(DateTime.Now.Subtract(Process.GetCurrentProcess().StartTime).TotalMinutes),
          ActiveDocument = new RhinoStatusDocument(_platform.ActiveDocument),
          ActiveViewport = _platform.ActiveDocument?.ActiveViewport?.Title,
        }; 
      }
      catch (Exception e)
      {
        _logger.Error($"RhinoCode server get status error: {e}");
        return new ErrorResponse
        {
          Message = $"RhinoCode server get status error",
          StackTrace = e.ToString(),
        };
      }
    }

    public RemoteResponse PostExecuteScript(ScriptExecRequest script)
    {
      _logger.Info($"RhinoCode server received remote script exec request: {script}");
      // The script only runs on a later idle call; the reply goes out before that, with a newly
      // generated job id.
      s_jobQueue.Enqueue(script);
      return new ScriptExecResponse();
    }

    public RemoteResponse PostJob(RemoteExecRequest job)
    {
      _logger.Info($"RhinoCode server received remote job: {job}");
      s_jobQueue.Enqueue(job);
      return new RemoteExecResponse();
    }
    
    private void Serve()
    {
      try
      {
        while (true)
        {
          // Each iteration's stream serves exactly one client and is disposed before the next one
          // is created.
          using (var pipeServer = new NamedPipeServerStream(
            pipeName: PipeInfo.Name,
            direction: PipeDirection.InOut
          ))
          {
            pipeServer.WaitForConnection();
            _logger.Info($"RhinoCode server client connected");
            try
            {

            var reader = new StreamReader(pipeServer);
            var writer = new StreamWriter(pipeServer);
          
            void WriteResponse(RemoteResponse response)
            {
              var payload = response.Serialize();
              writer.WriteLine(payload);
              writer.Flush();
            } 

            // An unknown tag deserializes to null, which matches no case, so nothing is written
            // and the client's read gets no line.
            var request = RemoteRequest.Deserialize(reader.ReadLine());
            switch (request)
            {
              case ScriptExecRequest runScript:
                WriteResponse(PostExecuteScript(runScript));
                break;
            
              case RhinoStatusGetRequest status:
                WriteResponse(GetStatus(status));
                break;

              // Comes after the ScriptExecRequest case because a script is also a
              // RemoteExecRequest; this case catches CommandExecRequest and any other exec
              // request.
              case RemoteExecRequest exec:
                WriteResponse(PostJob(exec));
                break;
            }
            }
            catch (Exception ex)
            {
              // Per-client errors are logged and the loop continues with a new connection.
              _logger.Error($"RhinoCode server client error: {ex}");
            }
          }
        }
      }
      catch (Exception e)
      {
        _logger.Error($"RhinoCode server error: {e}");
      }
      finally
      {
        _logger.Info($"RhinoCode server shutting down");
        // Reached only when the loop exits through an exception; unhooking Idle stops queued jobs
        // from running.
        _platform.Idle -= TakeOneRequest;        
      }
    }
    
    private void TakeOneRequest(IPlatform platform)
    {
      // Runs at most one job per idle call; TryDequeue can still fail if another handler emptied
      // the queue after the IsEmpty check.
      if (s_jobQueue.IsEmpty || !s_jobQueue.TryDequeue(out RemoteExecRequest exec)) return;

      try
      {
        switch (exec)
        {
          case ScriptExecRequest script:
            ExecScriptRequest(script);
            break;
          
          default:
            ExecRequest(exec);
            break;
        }
      }
      catch (Exception e)
      {
        // Job failures are logged, not rethrown into the platform's idle event.
        _logger.Error($"RhinoCode server execute job error: {e}");
      }
    }

    protected virtual void ExecScriptRequest(ScriptExecRequest script)
    {
      _logger.Info($"RhinoCode server running script at {script.Location}");
      // When ToUri gives a non-null Uri, the script runs with a fresh context from CreateContext;
      // a null result is only logged.
      if (script.Location.ToUri() is { } uri) RhinoCode.RunScript(uri, CreateContext());
      else _logger.Error($"{script.Location} is not a valid uri");
    }

    protected virtual void ExecRequest(RemoteExecRequest exec)
    {
      _logger.Info($"RhinoCode server processing request: {exec}");
    }

    protected virtual RunContext CreateContext()
    {
      return new RunContext();
    }
    
    private void PurgePipe(RCPPipeInfo pipeInfo)
    {
    }
  }
}
