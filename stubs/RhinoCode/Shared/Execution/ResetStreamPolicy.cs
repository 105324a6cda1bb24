// Stand-in for the host's script runtime (Rhino.Runtime.Code): where the console streams point after a run.
namespace Rhino.Runtime.Code.Execution
{
  public enum ResetStreamPolicy
  {
    Default = 0,
    Platform,
    Previous,
    // The IronPython part (009) names the same policies: Reuse the runtime's default streams, Create new
    // platform streams, Restore the previous ones.
    Reuse = Default,
    Create = Platform,
    Restore = Previous,
  }
}
