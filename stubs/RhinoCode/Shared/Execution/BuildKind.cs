// Stand-in for the host's script runtime (Rhino.Runtime.Code): what a build is for. Debug and Trace builds
// add the debug source transformers (e.g. trace calls).
namespace Rhino.Runtime.Code.Execution
{
  public enum BuildKind
  {
    Default = 0,
    Debug = 1,
    Trace = 2,
    /// <summary>The script text itself, with no transformer applied.</summary>
    Source = 3,
    /// <summary>The IronPython part (009) names the default (release) build Optimized; kinds above it are debug builds.</summary>
    Optimized = Default,
  }
}
