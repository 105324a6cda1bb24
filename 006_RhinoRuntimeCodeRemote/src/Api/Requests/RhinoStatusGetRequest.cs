/*
 * Field-less request asking a server for its status snapshot.
 */
namespace Rhino.Runtime.Code.Remote.Api.Requests
{
  public class RhinoStatusGetRequest : RemoteRequest
  {
    public override string GetTypeTag() => "status";
  }
}
