// Stand-in for the host's script runtime (Rhino.Runtime.Code): a position in a script.
using System;
using Rhino.Runtime.Code.Text;

namespace Rhino.Runtime.Code.Execution
{
  public partial class CodeReference
  {
    public Uri Uri { get; }
    public TextPosition Position { get; }

    public CodeReference(Uri uri, TextPosition position)
    {
      Uri = uri;
      Position = position;
    }

    public CodeReference(Uri uri, int lineNumber) : this(uri, new TextPosition(lineNumber)) { }

    public override string ToString() => $"{Uri}:{Position}";
  }
}
