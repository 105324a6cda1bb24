using Rhino.Runtime.Code.Remote.Api;
using Rhino.Runtime.Code.Remote.Api.Requests;

namespace Rhino.Runtime.Code.Remote
{
  /// <summary>
  /// Server side of the remote connection, inside the script-runtime host: answers status requests and
  /// queues scripts and other jobs to run when the host is idle.
  /// </summary>
  public interface IRemoteServer
  {
    void Start();

    void Stop();

    RemoteResponse GetStatus(RhinoStatusGetRequest status);

    RemoteResponse PostExecuteScript(ScriptExecRequest script);

    RemoteResponse PostJob(RemoteExecRequest job);
  }
}
