// Stand-in for the host's script runtime (Rhino.Runtime.Code): the text of a script another script
// references; equal by uri.
using System;

namespace Rhino.Runtime.Code.Execution
{
  public partial class SourceCode : IEquatable<SourceCode>
  {
    public Uri Uri { get; }
    public string Text { get; }

    public SourceCode(ICode code)
    {
      Uri = code.Uri;
      Text = code.Text;
    }

    public bool Equals(SourceCode other) => other is object && Equals(Uri, other.Uri);
    public override bool Equals(object obj) => Equals(obj as SourceCode);
    public override int GetHashCode() => Uri?.GetHashCode() ?? 0;
  }
}
