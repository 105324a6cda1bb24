// Stand-in for the host's script runtime (Rhino.Runtime.Code): when a compiled script may be reused.
namespace Rhino.Runtime.Code.Execution
{
  public enum CachePolicy
  {
    Default = 0,
    /// <summary>Reuse also requires the same script uri and library set.</summary>
    Locked,
    Strict,
    // The IronPython part (009) names these: ReuseIfPossible is the default policy; Never and NoCache build anew.
    ReuseIfPossible = Default,
    Never,
    NoCache,
  }
}
