using System.Collections.Generic;
using System.Threading.Tasks;
using Rhino.Runtime.Code.Remote.Api.Requests;
using Rhino.Runtime.Code.Remote.Api.Responses;

namespace Rhino.Runtime.Code.Remote
{
  /// <summary>
  /// Client side of the remote connection to a running script-runtime host.
  /// </summary>
  public interface IRemoteClient
  {
    Task<IEnumerable<RhinoStatusResponse>> GetInstances();

    Task<RhinoStatusResponse> GetStatusAsync();

    Task<ScriptExecResponse> PostExecuteScriptAsync(ScriptExecRequest script);
  }
}
