/*
 * Job acknowledgement for a queued script, tagged "script".
 */
namespace Rhino.Runtime.Code.Remote.Api.Responses
{
  public class ScriptExecResponse : RemoteExecResponse
  {
    public override string GetTypeTag() => "script";
  }
}
