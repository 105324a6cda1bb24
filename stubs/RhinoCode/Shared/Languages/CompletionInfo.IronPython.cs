// Stand-in for the host's script runtime (Rhino.Runtime.Code): a completion item by name and kind alone, as the
// IronPython part (009) makes them.
namespace Rhino.Runtime.Code.Languages
{
  public partial class CompletionInfo
  {
    public CompletionInfo(string text, CompletionKind kind) : this(text, null, null, text, text, kind) { }
  }
}
