// Stand-in for the host's script runtime (Rhino.Runtime.Code): the build stages a source transformer joins.
namespace Rhino.Runtime.Code.Text
{
  public enum SourceGroup
  {
    Default,
    Before,
    Debug,
    Trace,
    /// <summary>Every group (the IronPython part maps traced lines through all transformers).</summary>
    All,
  }
}
