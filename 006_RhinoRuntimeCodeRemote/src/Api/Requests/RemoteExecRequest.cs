/*
 * Shared base for requests that the server queues as jobs instead of answering directly.
 */
namespace Rhino.Runtime.Code.Remote.Api.Requests
{
  public abstract class RemoteExecRequest : RemoteRequest
  {
    public override string GetTypeTag() => "exec";
  }
}
