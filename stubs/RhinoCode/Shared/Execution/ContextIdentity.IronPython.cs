// Stand-in for the host's script runtime (Rhino.Runtime.Code): the frame id of a Python frame, which the
// IronPython part (009) names by text.
namespace Rhino.Runtime.Code.Execution
{
  public partial class ContextIdentity
  {
    public ExecFrameId GetFrameId(string frameId) => new ExecFrameId(frameId);
  }
}
