// Stand-in for the host's script runtime (Rhino.Runtime.Code): one source text handed to a compiler, with the
// path its diagnostics and stack traces name.
using System;

namespace Rhino.Runtime.Code.Execution
{
  public partial class CompileSource
  {
    public string Text { get; }
    public string Path { get; }

    public CompileSource(string text, string path)
    {
      Text = text;
      Path = path ?? string.Empty;
    }

    public CompileSource(string text, Uri uri) : this(text, uri?.ToString()) { }
  }
}
